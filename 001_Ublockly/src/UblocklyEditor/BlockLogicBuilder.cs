/*
 * Turns Blockly-style block XML into runtime objects: either a StateBase holding If/Then pairs, or
 * a flat list of Commands. Each block element goes through the recursive MakeBlock. MakeBlock
 * first offers the block type to a prefix-matched dynamic builder, and otherwise takes the class
 * BlockManager registered for that type name. It then collects the block's field, value,
 * statement, mutation and data children, and only at the block's end tag creates the instance and
 * assigns them. Chains joined by next elements are appended innermost first and reversed
 * afterwards, so lists come out in top-to-bottom order.
 */
using MongoDB.Bson;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Ublockly;
using Ublockly.Block;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UblocklyEditor
{
	public class BlockLogicBuilder
	{
		/// <summary>
		/// These three references are read only in MakeBlock's catch block, to add the logic,
		/// library and function names to the error text when a block fails to build.
		/// </summary>
		public Logic logic;
		public UFunctionLibrary library;
		public UFunction function;

		/// <summary>
		/// 已注册的块构建器，key-string, 构建器字典
		/// </summary>
		public Dictionary<string, Type> BlockBuilders;

        /// <summary>
        /// Each new builder rescans every loaded assembly for dynamic block builders, and each
        /// static Build call below creates a fresh builder, so every call pays for that scan.
        /// </summary>
        public BlockLogicBuilder()
        {
			RefreshBuilders(); 
		}

		/// <summary>
		/// 构造 StateBase from XML
		/// </summary>
		/// <param name="xml">Xml.</param>
		public static StateBase BuildStateBase(string xml, Logic logic)
		{
			// Only the logic reference is set here, so a build error reports the logic name but no
			// library or function name.
			var builder = new BlockLogicBuilder();
			builder.logic = logic;
			return builder._BuildStateBase(xml, logic);
		}

		/// <summary>
		/// 构建命令列表
		/// </summary>
		/// <returns>The comands.</returns>
		/// <param name="xml">Xml.</param>
		public static List<Command> BuildCommands(string xml, Logic logic, UFunctionLibrary library)
		{
			var builder = new BlockLogicBuilder();
			builder.logic = logic;
			builder.library = library;
			return builder.LoadCommandList(xml);
		}

		/// <summary>
		/// Same as the overload above, but also records the function so that build errors can name
		/// it.
		/// </summary>
		public static List<Command> BuildCommands( string xml, Logic logic, UFunctionLibrary library, UFunction func )
		{
			var builder = new BlockLogicBuilder();
			builder.logic = logic;
			builder.library = library;
			builder.function = func;
			return builder.LoadCommandList( xml );
		}

		#region  构造函数
        /// <summary>
        /// Walks every node of the document. The block whose type is the StateBase class's full
        /// name becomes the returned state. Every other block starts a chain that is read into its
        /// own command list; entry chains are split into an If command and its Then commands.
        /// </summary>
        internal StateBase _BuildStateBase(string xml, Logic logic)
		{
			StateBase state = null;
			var stringReader = new StringReader(xml);
			var ifthenList = new List<StateBase.IfThen>();

			using (XmlReader reader = XmlReader.Create(stringReader))
			{
				try
				{
					do
					{
						if (reader.NodeType == XmlNodeType.EndElement)
						{
						}
						// A StateBase block is built with a null command list, so blocks chained
						// under it through next are built but not collected.
						if (reader.Name == "block" && reader["type"] == typeof(StateBase).FullName)
						{
                            state = (StateBase)MakeBlock(reader, null, null);
						}
						//如果是Entry,Then or If
						else if (reader.Name == "block")
						{
							var blockType = reader["type"];
							var commands = new List<Command>();
							bool disabled = reader["disabled"] == "true";
							// 禁用的一串只读它自己, 不要接着读进下一串
							if (disabled)
							{
								MakeBlock(reader, commands, typeof(bool));
							}
							else
							{
								HandleCommandListNode(reader, commands);
							}
							// Example: an enabled entry chain A, B, C gives If = A and Then = [B,
							// C] with IfName "A's class name:A's id"; an entry chain holding only
							// A is dropped.
							if (BlockManager.GetInstance().IsEntry(blockType) && !disabled && commands.Count > 1)
							{
								Command ifCmd = commands[0];
								commands.RemoveAt(0);
								StateBase.IfThen ifThen = new StateBase.IfThen();
								ifThen.IfName = ifCmd.GetType().Name + ":" + ifCmd.id;
								ifThen.If = ifCmd;
								ifThen.Then = commands;
								ifthenList.Add(ifThen);
							}
						}
					} while (reader.Read());
				}
				catch (Exception ex)
				{
					Debug.LogError("Can't parse XML:\n" + xml);
					throw;
				}
			}
			// When the XML has no StateBase block, an empty StateBase is created so that the
			// collected If/Then pairs still have a home.
			if (state == null)
			{
				state = new StateBase();
			}
			state.IfThenList.AddRange(ifthenList);
			return state;
		}

        /// <summary>
        /// 构建下一个块（顺序向下执行的块）
        /// </summary>
		private List<Command> LoadCommandList(string str_xml)
        {
            // HandleCommandListNode returns once it has added an enabled top-level block, so only
            // the first enabled chain in the XML ends up in the list.
            var commandList = new List<Command>();

            StringReader stringReader = new StringReader(str_xml);
            using (XmlReader reader = XmlReader.Create(stringReader))
            {
                try
                {
                    // Moves the reader onto the document's first node, so that
                    // HandleCommandListNode takes that node's name as the parent whose end tag
                    // ends the scan.
                    reader.Read();
                    HandleCommandListNode(reader, commandList);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Can't parse XML:\n" + str_xml);
                    throw;
                }

            }
            return commandList;
        }
        /// <summary>
        /// Scans siblings until an enabled block is added or the parent's end tag is reached, and
        /// reverses the list before returning in both cases. Example: for the chain A next B next
        /// C, MakeBlock's recursion appends C and then B, this method appends A, and the list [C,
        /// B, A] becomes [A, B, C].
        /// </summary>
        private void HandleCommandListNode(XmlReader xmlReader, List<Command> commandList)
        {
            string parent = xmlReader.Name;
            do
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    string elementName = xmlReader.Name;
                    if (elementName == "xml")
                    {
                    }
                    else if (elementName == "block" || elementName == "shadow")
                    {
                        // A disabled block is still consumed by MakeBlock but is not added here.
                        // Enabled blocks under its next element have already been appended by the
                        // recursion, and the scan moves on to later siblings.
                        bool disabled = xmlReader["disabled"] == "true";
                        Identified block = MakeBlock(xmlReader, commandList, typeof(bool));
                        if (typeof(Command).IsInstanceOfType(block))
                        {
                            if( !disabled )
                            {
                                commandList.Add(block as Command);
                                // Returning here leaves the reader on this block's end tag, which
                                // callers depend on.
                                commandList.Reverse();
                                return;
                            }
                        }
                        else
                        {
                            throw new Exception("Can't cast " + block.GetType() + " to Command. elementName:" + elementName + " ID:" + block.id);
                        }
                    }
                    else if (elementName == "variables")
                    {
                        HandleVariables(xmlReader);
                    }

                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    string elementName = xmlReader.Name;
                    // A different end tag is only logged, and the scan goes on.
                    if (elementName == parent)
                    {
                        commandList.Reverse();
                        return;
                    }
                    else
                    {
                        Debug.Log(elementName + " element end Exception.Except:" + parent);
                    }
                }
            } while (xmlReader.Read());

        }

		/// <summary>
		/// Skips the variables section by reading forward until the reader sits on its end tag;
		/// nothing in it is used.
		/// </summary>
		private void HandleVariables(XmlReader xmlReader)
		{
			while (xmlReader.Name != "variables" || xmlReader.NodeType != XmlNodeType.EndElement) {
                xmlReader.Read();
			}
		}

		/// <summary>
		/// 构造一个块对象
		/// </summary>
		/// <returns>The block.</returns>
		/// <param name="xmlReader">Xml reader.</param>
		/// <param name="commandList">List of command.</param>
		/// <param name="FieldType">输入块需要的类型，防止输入块是泛型类型时，不知道需要什么类型</param>
        private Identified MakeBlock(XmlReader xmlReader, List<Command> commandList, Type FieldType)
		{
			// Reads one block or shadow element up to its end tag. Children are gathered first,
			// because the concrete, possibly generic, type is only settled once all of them are
			// read. FieldType is the type the parent slot expects, and it is used to close an open
			// generic block class.
			string blockType = xmlReader["type"];
			string id = xmlReader["id"];
			Identified newBlock = null;
			Type type = null;

			try {
				//动态块构建, (不需要BlockAttribute的块 )
				foreach( string key in BlockBuilders.Keys )
				{
					// The first registered prefix that the type name starts with takes over. Its
					// builder may supply a finished instance; if it leaves the instance null, it
					// must supply the type, which is then created at the end tag.
					if( blockType.StartsWith( key ) )
					{
						AbstractDynamicBlockBuilder builder = (AbstractDynamicBlockBuilder)Activator.CreateInstance( BlockBuilders[key] );
						builder.MakeBlock( out newBlock, out type, xmlReader, blockType, this, FieldType );
						break;
					}
				}
				
				// When no dynamic builder produced an instance, the class is looked up by its full
				// name among the classes BlockManager registered.
				if (newBlock == null)
				{
					//用Builder构造真正的块
					var block = BlockManager.GetInstance().FindBlockByType(blockType);
					if (block == null)
						throw new Exception("Can't find Block class " + blockType);

					type = block.type;
				}

				// Set after ReadOuterXml, which already leaves the reader on the next node, so
				// that the loop condition does not skip that node with another Read.
				bool isAlreadyRead = false;
				List<FieldValuePair> fieldList = new List<FieldValuePair>();
				string mutationxml = null;
				string dataxml = null;

				while (isAlreadyRead || xmlReader.Read())
				{
					isAlreadyRead = false;

					string elementName = xmlReader.Name;

					if (xmlReader.NodeType == XmlNodeType.EndElement)
					{
						if (elementName != "block" && elementName != "shadow")
						{
							Debug.Log(elementName + " element end Exception.");
						}                          
							
						// Runs only when no dynamic builder supplied an instance. An open generic
						// class such as X<T> is closed with one type argument taken from the type
						// the parent slot expects.
						if( newBlock == null) 
						{
							if( type.IsGenericTypeDefinition ) 
							{
								String fieldTypeString = "";
								// With no expected type, as for blocks reached through next, the
								// argument is object.
								if( FieldType == null )
								{
									fieldTypeString = typeof(System.Object).FullName;
								}
								else if( FieldType.IsGenericTypeDefinition || FieldType.IsGenericType )
								{
                                    Type genericValue = FieldType.GetGenericArguments()[0];
									string fieldGeneraicName = genericValue.FullName;
                                    //泛型未指定特化类型 
                                    if ( string.IsNullOrEmpty( fieldGeneraicName ) )
                                    {
                                        genericValue = typeof(System.Object);
                                        fieldGeneraicName = genericValue.FullName;
                                    }
									
									// If the slot's type argument is itself generic, its own first
									// argument is used. For example, a slot of type G<List<int>>
									// closes the block with int.
									if( genericValue.IsGenericType )
									{
										Type fieldTypeGenericValue = genericValue.GetGenericArguments()[0];
										fieldTypeString = fieldTypeGenericValue.FullName;
									}
									else
									{
										//parent_type
										//块实际上是 Arithmetic<T>的子类型 ( Arithmetic:表示算术块 )
										var parentT = TypeUtil.GetParentTypeByType( type, typeof( InputValue<> ) );
										//T f 字段 pf 内容
										var parentTArg = parentT.GetGenericArguments()[0];
										// The name of the InputValue<> argument in the block's
										// base class is split around a standalone T. Example: base
										// argument T[] splits into "" and "[]", and slot argument
										// "System.Int32[]" minus those lengths gives
										// "System.Int32". A bare "T" splits into two empty parts,
										// so the whole slot argument name is used. A name with no
										// T yields one part, and the base argument's own full name
										// is used.
										string PF = parentTArg.Name;
										string formatStr = "\\bT\\b";
										string[] split = System.Text.RegularExpressions.Regex.Split(PF, formatStr);


										if( split.Length == 1 )//PF == "T"
										{
											fieldTypeString = parentTArg.FullName;
										}
										else if( split.Length == 2 )
										{
											int paramTypeStringLen = fieldGeneraicName.Length - split[0].Length - split[1].Length;
											fieldTypeString = fieldGeneraicName.Substring( split[0].Length, paramTypeStringLen );
										}
										else
										{
											throw new Exception("Can't make Generic Type:"+genericValue.FullName+" By " + PF );
										}
									}
									
								}
								else
								{
									fieldTypeString = FieldType.FullName;
								}
								
								// Example: a slot of type float, which is not generic, closes the
								// block class with System.Single.
								var fieldType = TypeUtil.FindTypeByFullname( fieldTypeString, true );
								type = type.MakeGenericType( fieldType );
							}
							newBlock = (Identified)Activator.CreateInstance(type);
						}
						newBlock.id = id;
						// The mutation is applied before any argument is set, so that the block
						// has its dynamic arguments set up before SetArgumentValue is called
						// below.
						if( IsTypeOfInterface( type, typeof( IDynamicArguments ) ) )
                        {   
							var arg = (IDynamicArguments)newBlock;
							arg.ConfigMutator( mutationxml );
                        }

                        if ( dataxml != null && IsTypeOfInterface( type, typeof( IWithData ) ) )
                        {
                            IWithData DataBlock = (IWithData)newBlock;
                            JSONObject data = JSONNode.Parse( dataxml ).AsObject;
                            DataBlock.SetData( data );
                        }

						// Blocks with dynamic arguments take every value by name. Other blocks
						// take a value only when a field carries a BlockField attribute with that
						// name; values with no matching field are dropped without error.
						foreach (FieldValuePair fv in fieldList)
						{
							string field = fv.FieldName;
							object value = fv.value;
							//查找匹配的字段, 没有时保存到Arguments
							var FieldInfo = FindField(type, field);
							// The value's type argument is read from its InputValue<> base class,
							// falling back to the value's own runtime type, as for statement
							// lists.
							var InputParentType = TypeUtil.GetParentType( value, typeof( InputValue<> ) );
							if( InputParentType == null )
							{
								InputParentType = value.GetType();
							}
							
							if( IsTypeOfInterface( type, typeof( IDynamicArguments ) ) )
							{
								var arg = (IDynamicArguments)newBlock;
								arg.SetArgumentValue( field, value );
							}
							else if( FieldInfo != null )
							{
								if (FieldInfo.FieldType.IsGenericType)
								{
									//Field 类型
									var NeetTypeParam = FieldInfo.FieldType.GetGenericArguments()[0];
									//Value 类型
									var ValueParam    = InputParentType.GetGenericArguments()[0];

									// Example: a field typed with float that receives a block
									// based on InputValue<int> is given an InputTypeCast<float,
									// int> that wraps the block.
									if(NeetTypeParam == ValueParam)
									{
										FieldInfo.SetValue(newBlock, value);
									}
									else
									{
										var castInstance = MakeTypeCastInstance( NeetTypeParam, ValueParam, value );
										FieldInfo.SetValue(newBlock, castInstance);
									}
								}
								else
								{
									FieldInfo.SetValue(newBlock, value);
								}
							}
						}
						return newBlock;
					}
					else if (elementName == "value")
					{
						//处理块的参数
						FieldValuePair fv = MakeValue(xmlReader, type, commandList, FieldType);
						fieldList.Add(fv);
					}
					else if (elementName == "field")
					{
						//无输入参数的块,固定参数
						FieldValuePair fv = SetField(xmlReader, type, FieldType);
						fieldList.Add(fv);
					}
					else if (elementName == "next")
					{
						//块的顺序执行
						xmlReader.Read();
						bool disabled = xmlReader["disabled"] == "true";
						// Blocks under next are appended to the shared list after their own
						// recursion returns, which is why HandleCommandListNode reverses the list
						// at the end.
						Identified nextBlock = MakeBlock(xmlReader, commandList, null); //why need return type? We don't , so just pass null and infer at lower level of the recursion
						if (!disabled && commandList != null)
						{
							commandList.Add((Command)nextBlock);
						}
						// After the next block, the reader must be on next's end tag; anything
						// else is treated as malformed XML.
						xmlReader.Read();
						string end_parent = xmlReader.Name;
						XmlNodeType end_type = xmlReader.NodeType;
						if (end_parent != "next" || end_type != XmlNodeType.EndElement)
						{
							throw new Exception("End element not match (next) name:"+end_parent + " type:" + end_type );
						}
					}
					else if (elementName == "statement")
					{
						//块里嵌套的块

						string statementName = xmlReader["name"];
						// Nested statement blocks go into their own list, so they never mix with
						// the outer chain.
						List<Command> statementCommands = new List<Command>();
						HandleCommandListNode(xmlReader, statementCommands);
						FieldValuePair fv = new FieldValuePair()
						{
							FieldName = statementName,
							value = statementCommands
						};
						fieldList.Add(fv);
						// HandleCommandListNode stops on the first enabled block's end tag, or on
						// the statement's end tag when none is enabled. From the block's end tag
						// this Read steps to the statement's end tag, so the loop does not see a
						// block end tag and finish the block early.
						if (xmlReader.Name != "statement")
							xmlReader.Read(); //go on reading or we will get stuck here
					}
					else if (elementName == "mutation")
					{
						// The mutation is kept as raw XML only for blocks with dynamic arguments;
						// otherwise the element is passed over.
						if (  IsTypeOfInterface( type, typeof(IDynamicArguments) ) )
						{
							isAlreadyRead = true;
							mutationxml = xmlReader.ReadOuterXml();
                            // Will be handled after we finish reading
                        }
						else 
						{
							// This block doesn't support dynamics calls (Mutator), so ignore it
						}
					}
					else if (elementName == "comment")
                    {
                        //回跳至对应element
                        while ( xmlReader.Read() )
                        {
                            string current_element = xmlReader.Name;
                            if ( elementName == "comment" && xmlReader.NodeType == XmlNodeType.EndElement ) break;
                        }
                    }
					else if( elementName == "data" )
					{
						// ReadString returns the element's text, and that text is also parsed as
						// JSON when the instance is created. For an open generic class, the
						// genericType entry closes the class here, so the end-tag generic step is
						// skipped afterwards.
						dataxml = xmlReader.ReadString();
						
                        if (type.IsGenericTypeDefinition)
                        {
                            JSONNode data = JSONNode.Parse( dataxml );
                            string targetType = (string)data["genericType"];
                            // T | TArg 是一个固定的格式, 如果不是要进行额外处理
                            string[] targetGenericInfo = targetType.Split( '|' );
                            // Example: "A" gives X<A>, "A|[]" gives X<A[]>, and "A|B" gives
                            // X<B<A>>, where B is looked up by its full name and closed with A.
                            if ( targetGenericInfo.Length == 1 )
                            {
                                Type fillGenericType = TypeUtil.FindTypeByFullname( targetGenericInfo[0], true );
                                type = type.MakeGenericType( fillGenericType );
                            }
                            else if ( targetGenericInfo.Length == 2 )
                            {
                                Type Index0 = TypeUtil.FindTypeByFullname( targetGenericInfo[0], true );
                                Type toFill = null;
                                if ( targetGenericInfo[1] == "[]" )
                                {
                                    toFill = Index0.MakeArrayType();
                                }
                                else
                                {
									Type index1 = TypeUtil.FindTypeByFullname( targetGenericInfo[1], true );
									toFill = index1.MakeGenericType( Index0 );
								}
								type = type.MakeGenericType( toFill );
                            }
                        }
					}
					else
					{
						throw new Exception("Unknown element:" + elementName);
					}
				}
				// Reached when the reader runs out of input before the block's end tag.
				throw new Exception("Unexcepted EOF");
			}
			catch( BlockBuildException bbexc )
			{
				// Rethrow to preserve stack trace
				throw;
			}
			catch (Exception exc)
			{
				
				// A BlockBuildException thrown directly by a nested MakeBlock (through next or
				// statement) is rethrown above unchanged. Any other exception is wrapped here once
				// with the logic, block type, id, library and function.
				string text = "构建块异常\n"
					+ "LogicName: " + (logic == null ? "" : logic.name) + "\n"
					+ "块信息:" + blockType + " [ " + id + " ]";

				if( library != null )
				{
					text = text + "\n函数库:" + library.name;
				}
				if( function != null )
				{
					text = text + "\n函数名:" + function.name;
				}
				throw new BlockBuildException(text, exc);
			}
		}

		/// <summary>
		/// Collects the field's text up to its end tag. An empty field becomes "". Blocks with
		/// dynamic arguments keep the raw string; other blocks get it converted to the field's
		/// declared or dynamic type.
		/// </summary>
		private FieldValuePair SetField(XmlReader xmlReader, Type type, Type returnType)
		{
			string name = xmlReader["name"];
			var fieldType = GetFieldType( type, name, returnType );
			FieldValuePair fv = new FieldValuePair()
			{
				FieldName = name
			};
			string text = null;
			bool alreadyHasText = false;

			while (xmlReader.Read())
			{
				string elementName = xmlReader.Name;
				if (xmlReader.NodeType == XmlNodeType.EndElement)
				{
					if (elementName != "field")
					{
						Debug.Log(elementName + " element end Exception.");
					}
					if (!alreadyHasText)
					{
						text = "";
					}
					if (IsTypeOfInterface(type, typeof(IDynamicArguments)))
					{
						fv.value = text;
					}
					else
					{
						object obj = Parse(fieldType, text);
						fv.value = obj;
					}
					return fv;
				}
				else if (xmlReader.NodeType == XmlNodeType.Text)
				{
					var NodeValue = xmlReader.Value;
					text = NodeValue;
					alreadyHasText = true;
				}
			}
			throw new Exception("Unexcepted EOF");
		}

        /// <summary>
        /// 解析文本转为指定类型
        /// </summary>
        /// <param name="fieldType">指定类型</param>
        /// <param name="text">文本</param>
        /// <returns></returns>
        private object Parse(Type fieldType, string text)
        {
			// Every type other than string needs a public static Parse(string), such as int or
			// float. Numbers in the XML are written with a decimal point whatever the locale, so
			// a Parse that takes a format provider is given the invariant culture.
			if (fieldType == typeof(string))
			{
				return (text == null ? "" : text);
			}
			else
			{
				var ParseInvariant = fieldType.GetMethod("Parse", new Type[] { typeof(string), typeof(IFormatProvider) });
				if (ParseInvariant != null)
				{
					return ParseInvariant.Invoke(null, new object[] { text, System.Globalization.CultureInfo.InvariantCulture });
				}
				var MethodParse = fieldType.GetMethod("Parse", new Type[] { typeof(string) });
				if (MethodParse != null)
				{
					object obj = MethodParse.Invoke(null, new string[] { text });
					return obj;
				}
				else throw new Exception("Can't parse type:"+fieldType + " string:" + text);
			}

		}

        /// <summary>
        /// 查找指定类型的字段类型
        /// </summary>
        /// <param name="type">查找类</param>
        /// <param name="xmlFieldName">对应字段的XML定义名称</param>
        /// <param name="returnType">返回值类型</param>
        /// <returns></returns>
		private Type GetFieldType( Type type, string xmlFieldName, Type returnType)
		{
			// A BlockField attribute on a field wins. Otherwise, blocks with dynamic arguments are
			// asked for the argument's type. Any other block yields null.
			FieldInfo field = FindField(type, xmlFieldName);
			if (field != null)
			{
				return field.FieldType;
			}
			else if (IsTypeOfInterface(type, typeof(IDynamicArguments)))
			{
                // An open generic class must be closed before it can be instantiated. It takes the
                // expected type's generic arguments, or object when the expected type is UBlock.
                if ( type.IsGenericTypeDefinition )
                {
                    if ( returnType.IsGenericType )
                    {
                        //like setVariable<T>
                        var genTypes = returnType.GetGenericArguments();
                        var constructType = type.MakeGenericType(genTypes);
                        type = constructType;
                    }
                    else if ( returnType == typeof(UBlock) )
                    {
                        //like ValueMember<T>
                        var constructType = type.MakeGenericType(typeof(object));
                        type = constructType;
                    }
                    else
                    {
                        throw new Exception("不知道怎么构建");
                    }
                }

				// A temporary instance is created only to ask for the argument's type, so the
				// class needs a public parameterless constructor.
				IDynamicArguments instance = (IDynamicArguments)Activator.CreateInstance(type);
				return instance.GetArgumentType(xmlFieldName);
			}
			return null;
		}

		private FieldInfo FindField(Type type, string xmlFieldName)
		{
			if (string.IsNullOrEmpty(xmlFieldName))
			{
				throw new Exception("Try to find a field without a name (" + xmlFieldName + ")");
			}
			// Searches public and non-public instance fields, with inherited attribute lookup, and
			// returns the first field whose BlockField name matches; the field's own C# name is
			// not compared.
			FieldInfo[] infos = type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo info in infos)
			{
				var attributes = info.GetCustomAttributes(typeof(BlockFieldAttribute), true);
				foreach (var attr in attributes)
				{
					BlockFieldAttribute bfAttr = attr as Ublockly.BlockFieldAttribute;
					if (bfAttr.Name == xmlFieldName)
					{
						return info;
					}
				}

			}
			return null;
		}


		/// <summary>
		/// Builds the block or shadow inside a value element, passing the type its target field
		/// expects so that a generic input block can be closed. If both a shadow and a block are
		/// present, the one read last becomes the value.
		/// </summary>
		private FieldValuePair MakeValue(XmlReader xmlReader, Type type, List<Command> commandList, Type returnType )
		{
            if (xmlReader == null)
            {
                throw new Exception("xmlReader == null");
            }
			if (type == null)
            {
				throw new Exception("type == null");
			}
			string name = xmlReader["name"];
			try { 

				FieldValuePair fv = new FieldValuePair()
				{
					FieldName = name
				};

				while (xmlReader.Read())
				{
					string elementName = xmlReader.Name;
					if (xmlReader.NodeType == XmlNodeType.EndElement)
					{
						if (elementName != "value")
						{
							Debug.Log(elementName + " element end Exception.");
						}
						return fv;
					}
					else if (elementName == "block" || elementName == "shadow")
					{
						Type targetType = GetFieldType(type, name, returnType);
						Identified inputBlock = MakeBlock(xmlReader, commandList, targetType);
						fv.value = inputBlock;
					}
					else
					{
						Debug.LogWarning("Unknown field:"+name+" in type "+type );
					}
				}
			}
			catch (Exception exc)
			{
				// Any failure is wrapped again with the value's name, so the chain of inner
				// exceptions shows the path through nested inputs.
				throw new Exception( " MakeValue exception.name:"+name, exc);
			}
			throw new Exception("Unexcepted EOF");
		}

        /// <summary>
        ///  创建BlcokInputTypeCast实例
        /// </summary>
        /// <param name="fieldGen">需要的类型</param>
        /// <param name="inputGen">输出块的类型</param>
        /// <param name="value">输出块的内容</param>
        /// <returns></returns>
		private object MakeTypeCastInstance( Type fieldGen, Type inputGen, object value )
		{
            //Ublockly.Block.InputTypeCast<fieldGen, inputGen>
            Type typeCast = typeof(Ublockly.Block.InputTypeCast<,>);
			//Ublockly.Block.InputTypeCast<fieldGen, inputGen> [type 形式]
			Type typeCastConstructed = typeCast.MakeGenericType(fieldGen, inputGen);
			// The wrapped block is passed to InputTypeCast's constructor, so that class needs a
			// constructor taking the value.
			object typeCastValue = Activator.CreateInstance(typeCastConstructed, value);

			return typeCastValue;
		}
		#endregion

		#region 扩展块构建器
		/// <summary>
		///   刷新构造器
		/// </summary>
		private void RefreshBuilders()
		{
			// Registers each type in every loaded assembly that carries DynamicBlocksBuilder,
			// keyed by its prefix. With duplicate prefixes, a warning is logged and the last type
			// found replaces the earlier one; types that do not derive from
			// AbstractDynamicBlockBuilder are skipped.
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			Dictionary<string, Type> builders = new Dictionary<string, Type>();
			foreach( Assembly assembly in assemblies )
			{
				foreach (var type in assembly.GetTypes())
				{
					var attributes = type.GetCustomAttributes(typeof(DynamicBlocksBuilderAttribute), false);
					foreach( var attr in attributes )
					{
						DynamicBlocksBuilderAttribute dbbAttr = (DynamicBlocksBuilderAttribute)attr;
						if( builders.ContainsKey( dbbAttr.prefix ) )
						{
							Debug.LogWarning( "已经包含" + dbbAttr.prefix + "前缀的构建器" );
						}
						if( !type.IsSubclassOf( typeof(AbstractDynamicBlockBuilder) ) )
						{
							Debug.LogWarning( dbbAttr.prefix + "前缀的构建器未实现" + typeof( AbstractDynamicBlockBuilder ).FullName );
							continue;
                        }

						builders[dbbAttr.prefix] = type;
					}
				}
			}
			BlockBuilders = builders;
		}

		/// <summary>
		/// 检查type 是否实现了 _interface 接口
		/// </summary>
		private bool IsTypeOfInterface( Type type, Type _interface )
		{
			// Compares for exact equality, so an open generic interface would not match a closed
			// one that the type implements.
			var interfaceTypes = type.GetInterfaces();

			foreach( Type wantInterface in interfaceTypes )
			{
				if( wantInterface == _interface )
				{
					return true;
				}
			}

			return false;
		}
		#endregion


		/// <summary>
		/// 字段值对
		/// </summary>
		internal class FieldValuePair
		{
			/// <summary>
			/// The value holds an input block for value elements, a List&lt;Command&gt; for
			/// statements, and a parsed object or raw string for fields.
			/// </summary>
			internal string FieldName;			internal object value;
			public override string ToString()
			{
				return FieldName + ":" + value;
			}
		}
	}
}
