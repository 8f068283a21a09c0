/*
 * Turns a BSON array of block groups into runtime opcode tables. BuildStateOpcodes walks each
 * group, reads its start block id and its blocks document, and passes the blocks to CreateMap.
 * CreateMap calls MakeOpcode once per block. MakeOpcode fills an Opcode's id, next link, fields
 * and inputs, using MakeMap for the last two. All methods are static and share no state.
 */
using MongoDB.Bson;
using MongoDB.Bson.IO;
using System.Collections.Generic;
using Ublockly;
using Ublockly.Block;
using Ublockly.V2;
using UnityEngine;

namespace UblocklyEditor
{
    /// <summary>
    /// bson数据生成器
    /// </summary>
    public class BSONBuilder
    {

        /// <summary>
        /// 生成于运行时执行的指令集
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static IStateBase BuildStateOpcodes(BsonArray document, Logic logic)
        {
            IStateBase state = new StateBase();

            #region step1 构建逻辑单元

            // Each array item must be a document with a string startBlock and a document blocks; a
            // missing key or another BSON type makes these accessors throw.
            foreach(BsonValue item in document)
            {
                string startBlock = item["startBlock"].AsString;
                BsonDocument blocks  = item["blocks"].AsBsonDocument;
                Dictionary<string, Opcode> map= CreateMap(blocks);
            }
            #endregion

            return state;
        }

        /// <summary>
        /// 创建新的逻辑表
        /// </summary>
        /// <param name="blocks"></param>
        /// <returns></returns>
        public static Dictionary<string, Opcode> CreateMap(BsonDocument blocks)
        {
            // The table is keyed by each block's own id value, not by the element name, so two
            // blocks with the same id make Add throw.
            Dictionary<string, Opcode> sopMap = new Dictionary<string, Opcode>();
            foreach (BsonElement element in blocks.Elements)
            {
                Opcode oc =  MakeOpcode(element.Value.AsBsonDocument);
                sopMap.Add(oc.ID, oc);
            }
            return sopMap;
        }

        /// <summary>
        ///单条逻辑配置 
        /// </summary>
        /// <returns></returns>
        public static Opcode MakeOpcode(BsonDocument block)
        {
            Opcode oc = new Opcode();
            oc.ID = block["id"].AsString;

            string next = null;
            BsonValue tempValue;
            // A missing next key and an explicit BSON null both leave Next null, so a block with
            // no successor gets null rather than an exception.
            if (block.TryGetValue("next", out tempValue) && !tempValue.IsBsonNull)
            {
                next = tempValue.AsString;
            }
            oc.Next = next;
            oc.Fields = MakeMap(block, "fields");
            oc.Inputs = MakeMap(block, "inputs");

            return oc;
        }

        /// <summary>
        /// Copies the entries of the sub-document under key into a new dictionary. If the key is
        /// absent the map is empty, and entries whose value is BSON null are skipped. Example:
        /// {fields:{A:"1",B:null}} gives {A:"1"}.
        /// </summary>
        private static Dictionary<string, string> MakeMap(BsonValue outValue, string key)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            BsonValue tempValue;
            if (outValue.AsBsonDocument.TryGetValue(key, out tempValue))
            {

                if (tempValue != null)
                {
                    BsonDocument document = tempValue.AsBsonDocument;
                    foreach (BsonElement element in document.Elements)
                    {
                        BsonValue tmpVal = element.Value;
                        if (tmpVal.IsBsonNull)
                        {
                            continue;
                        }
                        // Non-null values must be BSON strings, since AsString throws on any other
                        // type.
                        map.Add(element.Name, tmpVal.AsString);
                    }
                }
            }
            return map;
        }
    }
}
