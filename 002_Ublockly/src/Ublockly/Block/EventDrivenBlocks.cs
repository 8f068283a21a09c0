/*
 * Lets visual-script blocks poll the events that a UBlockBehaviour holds under string keys such as
 * "Start", "OnEnable", "StateEnter", "OnDestroy", "OnTriggerEnter" and "OnTriggerStay". The
 * boolean blocks pass their key to ubb.HasEvent and return the answer without taking anything out.
 * The trigger value blocks read the Collider payloads under the same key, one per run through
 * DequeueEvent or all at once through ClearEvent<Collider>. Start, OnEnable, StateEnter and
 * OnDestroy implement ICleanable, and their Clean calls ClearEvent on their own key and ignores
 * the result. A check block and its dequeue blocks work together only when they use exactly the
 * same key string.
 */
using System;
using UnityEngine;
using Ublockly;
using Ublockly.Block;

namespace Ublockly.Block
{
	#region 事件相关的积木
	[EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events", BlockOrder = 10, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnDestroy : InputValue<bool>, ICleanable
	{
		public OnDestroy()
		{ }


		/// <summary>
		/// Only reads the "OnDestroy" key; nothing in this method removes the entry, which is left
		/// to Clean.
		/// </summary>
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			return ubb.HasEvent("OnDestroy");
        }

        /// <summary>
        /// Explicit interface implementation, so it can only be called through an ICleanable
        /// reference. It empties the key with object as the element type because the payloads are
        /// never read here.
        /// </summary>
        void ICleanable.Clean(UBlockBehaviour ubb)
        {
            ubb.ClearEvent<System.Object>("OnDestroy");
        }
	}

	[EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 10, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerEnter : InputValue<bool>
	{
		public OnTriggerEnter()
		{ }


		/// <summary>
		/// Neither trigger check block implements ICleanable, so in this file the "OnTriggerEnter"
		/// entries are removed only by the OnTriggerEnterDequeueValue and
		/// OnTriggerEnterDequeueValues blocks.
		/// </summary>
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			return ubb.HasEvent("OnTriggerEnter");
        }
	}

	[EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 10, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerStay : InputValue<bool>
	{
		public OnTriggerStay()
		{ }


		/// <summary>
		/// Reads the same "OnTriggerStay" key that the two OnTriggerStayDequeue blocks below take
		/// entries from.
		/// </summary>
		public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			return ubb.HasEvent("OnTriggerStay");
		}
	}

	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 20, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerStayDequeueValue : InputValue<Collider>
	{
		public OnTriggerStayDequeueValue()
		{ }


		public override Collider RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Takes one entry per run and casts it. A null entry comes through the cast as null,
			// but a stored object that is not a Collider throws InvalidCastException.
			Collider c = (Collider)ubb.DequeueEvent("OnTriggerStay");
			return c;
        }
	}

	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 30, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerStayDequeueValues : InputValue<Collider[]>
	{
		public OnTriggerStayDequeueValues()
		{ }


		public override Collider[] RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Takes every entry under the key in one call, while OnTriggerStayDequeueValue takes
			// only one per run.
			Collider[] c = ubb.ClearEvent<Collider>("OnTriggerStay");
			return c;
		}
	}

	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 20, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerEnterDequeueValue : InputValue<Collider>
	{
		public OnTriggerEnterDequeueValue()
		{ }


		public override Collider RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Same as the stay variant, with one Collider taken from the "OnTriggerEnter" key and
			// cast on each run.
			Collider c = (Collider)ubb.DequeueEvent("OnTriggerEnter");
			return c;
		}
	}

	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events/TriggerEvent", BlockOrder = 30, nextStatement = null, PreviousConnection = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnTriggerEnterDequeueValues : InputValue<Collider[]>
	{
		public OnTriggerEnterDequeueValues()
		{ }


		public override Collider[] RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Returns every Collider under "OnTriggerEnter" at once through ClearEvent.
			Collider[] c = ubb.ClearEvent<Collider>("OnTriggerEnter");
			return c;
		}
	}

    [EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class Start : InputValue<bool>, ICleanable
	{
		public Start()
		{ }

		/// <summary>
		/// Public, unlike the explicit implementation in OnDestroy, so it can also be called
		/// directly on a Start reference. It empties the "Start" key.
		/// </summary>
		public void Clean(UBlockBehaviour ubb)
		{
			ubb.ClearEvent<System.Object>("Start");
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
            return ubb.HasEvent("Start");
        }
	}

	[EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class OnEnable : InputValue<bool>, ICleanable
	{
		public OnEnable()
		{ }


        public void Clean(UBlockBehaviour ubb)
        {
            ubb.ClearEvent<System.Object>("OnEnable");
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Same check as Start, made against the "OnEnable" key. Its Clean method empties the
			// same key.
			var unusedme = ubb.HasEvent("OnEnable");
            return unusedme;
		}
	}

    [EventDrivenBlock]
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "Events", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Always)]
	[Serializable]
	public class StateEnter : InputValue<bool>, ICleanable
	{
		public StateEnter()
		{ }

        public void Clean(UBlockBehaviour ubb)
        {
            ubb.ClearEvent<System.Object>("StateEnter");
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Reads the "StateEnter" key, which this class's Clean method empties.
			var unusedme = ubb.HasEvent("StateEnter");
            return unusedme;

        }
    }

    #endregion
}
