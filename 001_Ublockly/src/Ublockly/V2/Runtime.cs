using Ublockly;
using Ublockly.V2;
using System.Collections.Generic;

namespace Ublockly.V2
{
	/// <summary>
	/// 运行时
	/// </summary>
	public class Runtime
	{
		/// <summary>
		/// 主脚本容器
		/// </summary>
		private Dictionary<string, OpcodeWrap> TopOpcodeKV;

		/// <summary>
		/// 运行时的状态
		/// </summary>
		private RuntimeState state;
	}

	/// <summary>
	/// Holds the current run state and the stack entry of the op being executed.
	/// </summary>
	public class RuntimeState
	{
		/// <summary>
		/// 当前运行时的状态
		/// </summary>
		public RunState State;

		public enum RunState
		{
			/// <summary>
			/// 停止状态
			/// </summary>
			Stoped,
			/// <summary>
			/// 准备运行状态
			/// </summary>
			Starting,
			/// <summary>
			/// 运行状态
			/// </summary>
			Running,
			/// <summary>
			/// 异常状态
			/// </summary>
			Error,
			/// <summary>
			/// 睡眠状态
			/// </summary>
			Yield,
		}

		/// <summary>
		/// 外部上下文
		/// </summary>
		public Stack stack;
	}

	/// <summary>
	/// A single entry pairing an op with its context.
	/// </summary>
	public class Stack
	{
		public OP op;
		public OpContext context;
	}
}
