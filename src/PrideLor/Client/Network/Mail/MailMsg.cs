/*
 * Mail request and reply messages. Each C2S request carries a page number, a mail ID, a recipient
 * with title and text, or a list of IDs, and each S2C reply carries a result byte, a count, a mail
 * ID or mail data built from MailBaseInfo and MailInfo. Every class writes in doEncode the same
 * fields doDecode reads, in the same order, and CreateMsg returns a fresh instance for decoding.
 * The reply decoders return false on a null buffer, while the request decoders read without that
 * check.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Mail
{
	/// <summary>
	///客户端请求邮箱列表
	/// </summary>
	public class GameMsg_C2S_GetMailBox : GameMsgBase
	{
		public ushort nPage;

		public GameMsg_C2S_GetMailBox() : base((ushort)NetMsgType.EGetMailBox)
		{
			nPage = 0;
		}

		/// <summary>
		/// Returns false without writing when DataOut is null; otherwise the page number is the
		/// whole body.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			if (DataOut != null)
			{
				DataOut.PutUShort(nPage);
				return true;
			}
			return false;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			nPage = DataIn.GetUShort();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_C2S_GetMailBox();
		}
	}

	/// <summary>
	///邮箱数据返回
	/// </summary>
	public class GameMsg_S2C_GetMailBox : GameMsgBase
	{
		/// <summary>
		/// Set only when the reply's flag byte is non-zero; it stays null otherwise, including for
		/// an empty list.
		/// </summary>
		public MailInfo aFirstMail;

		/// <summary>
		/// Headers keyed by m_nMailID; decoding stores only entries whose ID is above 0.
		/// </summary>
		public XQHashtable aMailMap = new XQHashtable();

		public GameMsg_S2C_GetMailBox() : base((ushort)NetMsgType.EGetMailBoxAck)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// The count covers only the headers; the first mail's full body is a separate,
				// flagged section after them.
				ushort nCount = DataIn.GetUShort();
				// An empty list ends the message here: no flag byte and no first mail are read.
				if (nCount > 0)
				{
					// Counts down from nCount to 1 only to run nCount times; headers are still
					// read in wire order.
					for (ushort i = nCount; i > 0; i--)
					{
						MailBaseInfo info = new MailBaseInfo();
						if (info != null)
						{
							info.doDecode(DataIn);
							// A header with ID 0 or below is read to advance the buffer but not
							// stored.
							if (info.m_nMailID > 0)
							{
								aMailMap.Add(info.m_nMailID, info);
							}
						}
					}
					// After the headers, a non-zero flag byte means a full MailInfo for the first
					// mail follows.
					byte bSend = DataIn.GetByte();
					if (bSend > 0)
					{
						aFirstMail = new MailInfo();
						aFirstMail.doDecode(DataIn);
					}
				}
				return true;
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetMailBox();
		}

	    /// <summary>
	    /// Count, the headers, then (only after a non-empty list) a flag byte and the full first mail.
	    /// </summary>
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        // Collects only MailBaseInfo values so the count written matches the headers that
	        // follow.
	        System.Collections.Generic.List<MailBaseInfo> list = new System.Collections.Generic.List<MailBaseInfo>();
	        foreach (object v in aMailMap.Values)
	        {
	            MailBaseInfo info = v as MailBaseInfo;
	            if (info != null) list.Add(info);
	        }
	        DataOut.PutUShort((ushort)list.Count);
	        if (list.Count > 0)
	        {
	            for (int i = 0; i < list.Count; i++)
	            {
	                // A header only, even when the stored entry is a full MailInfo.
	                MailBaseInfo h = list[i];
	                // Fields are written inline in MailBaseInfo order because calling h.doEncode
	                // on a MailInfo entry would dispatch to the override and append its content
	                // and attachments.
	                DataOut.PutInt64(h.m_nMailID);
	                DataOut.PutString(h.m_strSenderName);
	                DataOut.PutString(h.m_strTitle);
	                DataOut.PutUInt(h.m_nSendTime);
	                DataOut.PutByte(h.m_bRead);
	                DataOut.PutByte(h.m_nHasItem);
	                DataOut.PutUInt(h.m_nMoney);
	                DataOut.PutUInt(h.m_nExpTime);
	                DataOut.PutUInt(h.m_nSenderID);
	            }
	            DataOut.PutByte((byte)(aFirstMail != null ? 1 : 0));
	            if (aFirstMail != null)
	            {
	                aFirstMail.doEncode(DataOut);
	            }
	        }
	        return true;
	    }
	}

	/// <summary>
	///客户端请求邮件内容
	/// </summary>
	public class GameMsg_C2S_GetMailInfo : GameMsgBase
	{
		public long nMailID;

		public GameMsg_C2S_GetMailInfo() : base((ushort)NetMsgType.EGetMailBody)
		{
			nMailID = 0;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			if (DataOut != null)
			{
				// The 64-bit mail ID is the whole body; doDecode reads it back with GetInt64.
				DataOut.PutInt64(nMailID);
				return true;
			}
			return false;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			nMailID = DataIn.GetInt64();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_C2S_GetMailInfo();
		}
	}

	/// <summary>
	///返回邮件数据
	/// </summary>
	public class GameMsg_S2C_GetMailInfo : GameMsgBase
	{
		/// <summary>
		/// 0 means the mail body follows; any other value is a reply with no further data.
		/// </summary>
		public byte nResult;

		/// <summary>
		/// Created up front so doDecode can fill it in place.
		/// </summary>
		public MailInfo aMailInfo = new MailInfo();

		public GameMsg_S2C_GetMailInfo() : base((ushort)NetMsgType.EGetMailInfoAck)
		{
			nResult = 0;
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				nResult = DataIn.GetByte();
				// Result 0 returns true only if the MailInfo decodes; a non-zero result succeeds
				// at once with nothing more read.
				if (nResult == 0)
				{
					if (aMailInfo != null)
					{
						if (aMailInfo.doDecode(DataIn))
						{
							return true;
						}
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetMailInfo();
		}

	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutByte(nResult);
	        // When aMailInfo is null, a new empty MailInfo is written so the reader still finds a
	        // header and content after result 0.
	        if (nResult == 0)
	        {
	            (aMailInfo ?? new MailInfo()).doEncode(DataOut);
	        }
	        return true;
	    }
	}

    /// <summary>
    ///客户端请求发送邮件
    /// </summary>
    public class GameMsg_C2S_SendMail : GameMsgBase
    {
        public uint nReceiverID;

        public string strReceiverName;

        public string strTitle;

        public string strContent;

        /// <summary>
        /// The strings start empty rather than null, so an unchanged new request encodes three
        /// empty strings.
        /// </summary>
        public GameMsg_C2S_SendMail()
            : base((ushort)NetMsgType.ESendMailToServer)
        {
            nReceiverID = 0;
            strReceiverName = string.Empty;
            strTitle = string.Empty;
            strContent = string.Empty;
        }

        /// <summary>
        /// The receiver ID goes first as a uint, then receiver name, title and content, the order
        /// doDecode reads them.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutUInt(nReceiverID);
                DataOut.PutString(strReceiverName);
                DataOut.PutString(strTitle);
                DataOut.PutString(strContent);
                return true;
            }
            return false;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nReceiverID = DataIn.GetUInt();
            strReceiverName = DataIn.GetPerfixString();
            strTitle = DataIn.GetPerfixString();
            strContent = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_SendMail();
        }
    }

	/// <summary>
	///返回发送邮件
	/// </summary>
    public class GameMsg_S2C_SendMail : GameMsgBase
    {
        /// <summary>
        /// Result code byte; no other data follows it.
        /// </summary>
        public byte nResult;

        public GameMsg_S2C_SendMail()
            : base((ushort)NetMsgType.ESendMailToServerRes)
        {
            nResult = 0;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendMail();
        }
    }

    /// <summary>
    ///客户端请求删除邮件
    /// </summary>
    public class GameMsg_C2S_DeleteMail : GameMsgBase
    {
        /// <summary>
        /// Left null by the constructor; doEncode treats null as an empty list and writes count 0.
        /// </summary>
        public System.Collections.Generic.List<long> aListMailID;

        public GameMsg_C2S_DeleteMail()
            : base((ushort)NetMsgType.EDeleteMailFromServer)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            ushort nNum = 0;
            if (aListMailID != null)
            {
               // Counts above 65535 keep only their low 16 bits, and the loop uses that cut value,
               // so count and IDs agree: 65537 IDs give a count of 1 and one ID sent.
               nNum = (ushort)aListMailID.Count;
            } 
            if (DataOut != null)
            {
                DataOut.PutUShort(nNum);
                if (nNum > 0)
                {
                    for (int i = 0; i < nNum; i++)
                    {
                        // Each ID is written as a 64-bit value, read back with GetInt64 in
                        // doDecode.
                        DataOut.PutInt64(aListMailID[i]);
                    }
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_DeleteMail();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nNum = DataIn.GetUShort();
            // Replaces any earlier list with a new one sized to the count read.
            aListMailID = new System.Collections.Generic.List<long>(nNum);
            for (int i = 0; i < nNum; i++)
            {
                aListMailID.Add(DataIn.GetInt64());
            }
            return true;
        }
    }

	/// <summary>
	///返回删除邮件
	/// </summary>
    public class GameMsg_S2C_DeleteMail : GameMsgBase
    {
        public byte nResult;

        public GameMsg_S2C_DeleteMail()
            : base((ushort)NetMsgType.EDeleteMailRes)
        {
            nResult = 0;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DeleteMail();
        }
    }

	/// <summary>
	///客户端请求领取邮件道具
	/// </summary>
    public class GameMsg_C2S_GetMailItem : GameMsgBase
    {
        public long nMailID;

        public GameMsg_C2S_GetMailItem()
            : base((ushort)NetMsgType.EGetMailItemFromServer)
        {
            nMailID = 0;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                // The 64-bit mail ID is the whole request body.
                DataOut.PutInt64(nMailID);
                return true;
            }
            return false;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nMailID = DataIn.GetInt64();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_GetMailItem();
        }
    }

	/// <summary>
	///返回领取邮件道具
	/// </summary>
    public class GameMsg_S2C_GetMailItem : GameMsgBase
    {
        public byte nResult;

        public System.String strErr;

        public GameMsg_S2C_GetMailItem()
            : base((ushort)NetMsgType.EGetMailItemRes)
        {
            nResult = 0;
            strErr = string.Empty;
        }

        /// <summary>
        /// Reads the result byte and then always the error string, whatever the result.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                strErr = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Writes both fields unconditionally, matching the fixed two-field layout doDecode
            // reads.
            DataOut.PutByte(nResult);
            DataOut.PutString(strErr);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMailItem();
        }
    }

    /// <summary>
    ///服务器通知收到新邮件
    /// </summary>
    public class GameMsg_S2C_ReceiveMail : GameMsgBase
    {
        /// <summary>
        /// ID of the newly arrived mail, the only field of this notice.
        /// </summary>
        public long nMailID;

        public GameMsg_S2C_ReceiveMail()
            : base((ushort)NetMsgType.EReceiveMailFromServer)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nMailID = DataIn.GetInt64();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(nMailID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ReceiveMail();
        }
    }

    /// <summary>
    ///服务器通知检查邮件
    /// </summary>
    public class GameMsg_S2C_UnReadMail : GameMsgBase
    {
        /// <summary>
        /// Number of unread mails, sent as a ushort.
        /// </summary>
        public ushort m_nMailCount;

        public GameMsg_S2C_UnReadMail()
            : base((ushort)NetMsgType.EUnReadMail)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                 m_nMailCount = DataIn.GetUShort();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nMailCount);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UnReadMail();
        }
    }
}
