/*
 * Message object carrying a title, the sending block, logic and GameObject, a text attachment and
 * the creation time. Its properties are set only by the constructor.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI; 

namespace Ublockly
{
	/// <summary>
	/// 消息模型,周知信系统所关联的消息对象,用于消息的抽象封装
	/// </summary>
	public class UBMessage
	{
		public String Title{get;private set;}
        public Identified SenderBlock{get;private set;}
        public Logic senderLogic{get;private set;}
        public GameObject SenderGameObject { get; private set; }
		
        public string Attachment { get; private set; }
		
        public DateTime TimeStamp;

        /// <summary>
        /// A null title or attachment becomes an empty string, and TimeStamp takes the local time
        /// at construction.
        /// </summary>
        public UBMessage(string title, Identified senderBlock, Logic logic, GameObject senderGo, string attachment)
        {
            title = title ?? "";
            Title = title;
            SenderBlock = senderBlock;
            senderLogic = logic;
            SenderGameObject = senderGo;
            TimeStamp = DateTime.Now;
            Attachment = attachment ?? "";
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("UBMessage{");
            sb.Append("  Title:").Append(Title).Append("\n");
            sb.Append("  Attachment:").Append(Attachment).Append("\n");
            // Reads senderLogic.logicName, so ToString needs a non-null logic. A null sender
            // GameObject appends nothing.
            sb.Append("  From:").Append((object)SenderGameObject).Append("/").Append(senderLogic.logicName).Append("\n");
            sb.Append("}");
            return sb.ToString();
        }
	}
}
