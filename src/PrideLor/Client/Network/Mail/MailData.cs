/*
 * Mail payloads: MailBaseInfo is the header (id, sender name, title, times, flags, money, sender
 * id) in a fixed order, and MailInfo extends it with body text and attachments. MailInfo reads the
 * header through the base, then the content, then a ushort count of MailItem entries only when the
 * header's item flag is non-zero, storing them in an XQHashtable keyed by item type. Encoding
 * follows the same order so a MailInfo written by doEncode can be read back by doDecode.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Mail
{
	public class MailBaseInfo
	{
		//索引值 邮件ID
		public long m_nMailID;

		//表头
		public System.String m_strSenderName = string.Empty;

		public System.String m_strTitle = string.Empty;

		public uint m_nSendTime;

		public byte m_bRead;

		public byte m_nHasItem;

       //附件
		public uint m_nMoney;

        //综合
		public uint m_nExpTime;

		public uint m_nSenderID;

        public virtual bool doDecode(NetReadBuffer DataIn)
		{
			// A null buffer returns false and leaves every field unchanged.
			if (DataIn != null)
			{
				// Fields are read in declaration order; doEncode writes the same sequence and the
				// two must change together.
				m_nMailID = DataIn.GetInt64();
				m_strSenderName = DataIn.GetPerfixString();
				m_strTitle = DataIn.GetPerfixString();
				m_nSendTime = DataIn.GetUInt();
				m_bRead = DataIn.GetByte();
				m_nHasItem = DataIn.GetByte();
				m_nMoney = DataIn.GetUInt();
				m_nExpTime = DataIn.GetUInt();
	            m_nSenderID = DataIn.GetUInt();
				return true;
			}
			return false;
		}
        public virtual bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt64(m_nMailID);
            DataOut.PutString(m_strSenderName);
            DataOut.PutString(m_strTitle);
            DataOut.PutUInt(m_nSendTime);
            DataOut.PutByte(m_bRead);
            DataOut.PutByte(m_nHasItem);
            DataOut.PutUInt(m_nMoney);
            DataOut.PutUInt(m_nExpTime);
            DataOut.PutUInt(m_nSenderID);
            return true;
        }
	}

	public class MailInfo : MailBaseInfo
	{
		//正文
		public System.String m_strContent = string.Empty;

		//道具
		public XQHashtable m_mapItems = new XQHashtable();

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if (!base.doDecode(DataIn))
			{
				return false;
			}
			if (DataIn != null)
			{
				m_strContent = DataIn.GetPerfixString();
				// With the flag at 0 nothing follows the content, so no count is read.
				if (m_nHasItem > 0)
				{
					ushort nCount = DataIn.GetUShort();
					if (nCount > 0)
					{
						for (ushort i = 0; i < nCount; i++)
						{
							MailItem pMailItem = new MailItem();
							if (pMailItem != null)
							{
								pMailItem.doDecode(DataIn);
								// Items whose m_nType is 0 are still read, which keeps the buffer
								// position right, but they are not stored.
								if (pMailItem.m_nType > 0)
								{
									m_mapItems.Add(pMailItem.m_nType, pMailItem);
								}
							}
						}
					}
				}
				return true;
			}
			return false;
		}

	    /// <summary>
	    /// Writes the header, the content, and the attachments when the header's item flag is set
	    /// (the flag is set here from the attachments, so the reader finds what is written).
	    /// </summary>
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        int n = 0;
	        // Counts only MailItem values, because the loop below writes only those and the count
	        // must match them.
	        foreach (object v in m_mapItems.Values)
	        {
	            if (v is MailItem) n++;
	        }
	        if (n > 0 && m_nHasItem == 0)
	        {
	            m_nHasItem = 1;
	        }
	        base.doEncode(DataOut);
	        DataOut.PutString(m_strContent);
	        // If the flag was already set with no items, a count of 0 is written, which the reader
	        // takes as an empty list.
	        if (m_nHasItem > 0)
	        {
	            DataOut.PutUShort((ushort)n);
	            foreach (object v in m_mapItems.Values)
	            {
	                MailItem item = v as MailItem;
	                if (item != null)
	                {
	                    item.doEncode(DataOut);
	                }
	            }
	        }
	        return true;
	    }
	}

	/// <summary>
	///邮件道具
	/// </summary>
	public class MailItem
	{
		//类型
		public uint m_nType;

		//数量
		public ushort m_nCount;

		//有效期
		public int m_nValiodTime;

		//1，勾选，，2道具已经发送
		public byte m_nState;

		/// <summary>
		/// Writes type, count, valid time and state in the order doDecode reads them; a null buffer
		/// returns false.
		/// </summary>
		public bool doEncode(NetWriteBuffer DataOut)
		{
			if (DataOut != null)
			{
				DataOut.PutUInt(m_nType);
				DataOut.PutUShort(m_nCount);
				DataOut.PutInt(m_nValiodTime);
				DataOut.PutByte(m_nState);
				return true;
			}
			return false;
		}

		public bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				m_nType = DataIn.GetUInt();
				m_nCount = DataIn.GetUShort();
				m_nValiodTime = DataIn.GetInt();
				m_nState = DataIn.GetByte();
				return true;
			}
			return false;
		}
	}
}
