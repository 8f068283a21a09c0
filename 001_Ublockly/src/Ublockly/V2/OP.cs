using Ublockly;
using Ublockly.V2;
using UnityEngine;

namespace Ublockly.V2
{
	/// <summary>
	/// Base class for one opcode's behaviour. BeforeRun and AfterRun wrap each statement's Run.
	/// </summary>
	public abstract class OP
	{
		public abstract void Run();

		/// <summary>
		/// 语句执行前
		/// </summary>
		internal abstract void BeforeRun();

		/// <summary>
		/// 语句执行结束后
		/// </summary>
		internal abstract void AfterRun();
	}

	/// <summary>
	/// One parsed block. Next holds the ID of the following opcode. Fields and Inputs map names to
	/// string values.
	/// </summary>
	public class Opcode
	{
		public string ID { get; internal set; }
		public string OpCode { get; internal set; }
		public string Next { get; internal set; }
		internal System.Collections.Generic.Dictionary<string, string> Fields;
		internal System.Collections.Generic.Dictionary<string, string> Inputs;

		/// <summary>
		/// Returns null when the field is absent. Fields must be assigned before this is called.
		/// </summary>
		public string GetField(string fieldName)
		{
			string ret = null;
			Fields.TryGetValue(fieldName, out ret);
			return ret;
		}

		public bool HasField(string fieldName)
		{
			return Fields.ContainsKey(fieldName);
		}

		public string GetInput(string InputName)
		{
			string ret = null;
			Inputs.TryGetValue(InputName, out ret);
			return ret;
		}

		public bool HasInput(string InputName)
		{
			return Inputs.ContainsKey(InputName);
		}
	}

	public class OpcodeWrap
	{
		public Opcode opcode;
		public Opcode next;
	}
}

namespace Ublockly.V2
{
	public class OpContext
	{
		public Runtime Runtime { get; private set; }
		public Opcode Opcode { get; private set; }
		public GameObject Target { get; private set; }
	}

	/// <summary>
	/// Per-op state slot. GetState returns the state and SetState stores it.
	/// </summary>
	public class StatefulOpContext<T> : OpContext
	{
		private T state;

		public T GetState()
		{
			return state;
		}

		public void SetState(T state)
		{
			this.state = state;
		}
	}
}

namespace Ublockly.V2
{
	public abstract class StatefulOP<T> : OP
	{
		internal StatefulOpContext<T> context;
	}
}



namespace Ublockly.V2
{
	/// <summary>
	/// OPCode 对应的 OP 对象管理器，按类型缓存 OP 对象，以避免 GC
	/// </summary>
	public class OPManager
    {
		/// <summary>
		/// Created eagerly when the type first loads. Instance is a static property, so callers
		/// reach it through the type.
		/// </summary>
		private static OPManager instance = new OPManager();
		public static OPManager Instance { get { return instance; } }

		private System.Collections.Generic.Dictionary<System.Type, OP> opcodes = new System.Collections.Generic.Dictionary<System.Type, OP>();

		/// <summary>
		/// Returns the cached instance for the type, or creates and caches one. Every caller of the
		/// same type shares one OP.
		/// </summary>
		private OP GetOpCode(System.Type type)
		{
			OP ret;
			if (opcodes.TryGetValue(type, out ret))
			{
				return ret;
			}
			else
			{
				return AddOp(type);
			}
		}

		private OP AddOp(System.Type type)
		{
			// The type must derive from OP and have a public parameterless constructor, or the
			// creation or cast throws.
			var c = System.Activator.CreateInstance(type);
			var op = (OP)c;
			opcodes.Add(type, op);

			return op;
		}
    }
}
