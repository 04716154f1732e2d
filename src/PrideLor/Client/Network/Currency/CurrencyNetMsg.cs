/*
 * Charge-related messages, plus a helper that fills recharge details from JSON. Two server
 * messages carry a list of currency bytes and a single bool, and one client message sends a device
 * id with its own currency list. GameMsg_UploadChargeInfo wraps a CParserUploadRechargeInfo and
 * hands both codec calls to it. The helper's Parse reads a JSON string into its fields, and its
 * doEncode and doDecode move those same fields through the buffers. Parse does not set m_nPhoneOS,
 * so that field goes out with whatever value the caller assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Common.Json;

namespace PrideLor.Client.Network.Currency
{
    // 服务器下发允许充值的货币列表
    public class GameMsg_S2C_AllowCurrencyList : GameMsgBase
    {
        public List<byte> m_ListCurrency = new List<byte>();

        public GameMsg_S2C_AllowCurrencyList() : base((ushort)CMD.CMD_GET_ALLOW_CURRENCY_LIST)
        {
        }

        /// <summary>
        /// Reads a ushort count, then that many bytes, appending each to the list created by the
        /// field initializer. A count of 0 leaves the list as it was.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nLen = DataIn.GetUShort();

            for (int i = 0; i < nLen; i++)
            {
                byte byType = DataIn.GetByte();
                m_ListCurrency.Add(byType);
            }

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is cast to ushort and written first. For example, three currencies go out
            // as 3 followed by three bytes, which matches what doDecode expects.
            DataOut.PutUShort((ushort)m_ListCurrency.Count);
            for (int i = 0; i < m_ListCurrency.Count; ++i)
            {
                DataOut.PutByte(m_ListCurrency[i]);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AllowCurrencyList();
        }
    }

    // 客户端上传设备唯一ID等信息
    public class GameMsg_C2S_ClientDeviceInfo : GameMsgBase
    {
        public string m_strDeviceId = string.Empty;
        public List<byte> m_ListCurrency = new List<byte>();

        public GameMsg_C2S_ClientDeviceInfo()
            : base(281)
        {
        }

        /// <summary>
        /// Writes the device id string, then a ushort count, then one byte per currency, looping to
        /// the same cast count that was written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strDeviceId);
            ushort nLen = (ushort)m_ListCurrency.Count;
            DataOut.PutUShort(nLen);

            for (int i = 0; i < nLen; i++)
            {
                DataOut.PutByte(m_ListCurrency[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strDeviceId = DataIn.GetPerfixString();
            ushort nLen = DataIn.GetUShort();
            // Replaces the list with a new one sized to the count, so values left from an earlier
            // decode do not remain.
            m_ListCurrency = new List<byte>(nLen);
            for (int i = 0; i < nLen; i++)
            {
                m_ListCurrency.Add(DataIn.GetByte());
            }
            return true;
        }
    }

    // 服务器告知客户端当前设备是否允许充值
    public class GameMsg_S2C_ValidChargeDevice : GameMsgBase
    {
        /// <summary>
        /// Starts true and keeps that value until doDecode overwrites it with the bool from the
        /// buffer.
        /// </summary>
        public bool m_RechargeBlacklist= true;        // true 可以充值    false 不可以充值

        public GameMsg_S2C_ValidChargeDevice()
            : base((ushort)CMD.CMD_VALID_CHARGE_DEVICE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RechargeBlacklist = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_RechargeBlacklist);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ValidChargeDevice();
        }
    }

    public class CParserUploadRechargeInfo
    {
        public byte m_ChargeType;                // 充值渠道
        public byte m_nPhoneOS;              //操作系统: 0 IOS   1 Android
        public string m_Puid = string.Empty;
        public uint m_RoleId;
        public int m_Money;
        public string m_OrderId = string.Empty;

        public CParserUploadRechargeInfo()
        {
        }

        /// <summary>
        /// Every key is optional, and a missing key leaves its field unchanged. If the text does
        /// not parse to a JSON object, no field is assigned and only a log line is written.
        /// </summary>
        public void Parse(string str)
        {
            JsonNode_Object comm = Json.Parse(str) as JsonNode_Object;
            if (comm != null)
            {
                if (comm.ContainsKey("flag"))
                {
                    // TryParse sets m_ChargeType to 0 when the text is not a valid byte, for
                    // example "300" or "abc".
                    byte.TryParse( ( comm["flag"] as JsonNode_ValueString ),out m_ChargeType);
                }
                if (comm.ContainsKey("puid"))
                {
                    m_Puid = (comm["puid"] as JsonNode_ValueString);
                }
                if (comm.ContainsKey("roleid"))
                {
                    uint.TryParse((comm["roleid"] as JsonNode_ValueString), out m_RoleId);
                }
                if (comm.ContainsKey("price"))
                {
                    // If the price text fails to parse, fPrice stays 0 and m_Money becomes 0.
                    float fPrice = 0;
                    float.TryParse((comm["price"] as JsonNode_ValueString), out fPrice);
                    // Stores the price scaled by 100 as an int; for example, "12.5" becomes 1250.
                    // Convert.ToInt32 rounds a fractional product to the nearest integer instead
                    // of truncating it.
                    m_Money = Convert.ToInt32(fPrice * 100);
                }
                if (comm.ContainsKey("order"))
                {
                    m_OrderId = (comm["order"] as JsonNode_ValueString);
                }
            }
            else
            {
				Debug.Log("CParserUploadRechargeInfo parse error,it's invalid json data!");
            }
        }

        /// <summary>
        /// Writes charge type, phone OS, puid, role id, money, then order id, and doDecode reads
        /// the same sequence. Neither method returns a status; the wrapping message returns true
        /// itself.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ChargeType);
            DataOut.PutByte(m_nPhoneOS);
            DataOut.PutString(m_Puid);
            DataOut.PutUInt(m_RoleId);
            DataOut.PutInt(m_Money);
            DataOut.PutString(m_OrderId);
        }
        public void doDecode(NetReadBuffer DataIn)
        {
            m_ChargeType = DataIn.GetByte();
            m_nPhoneOS = DataIn.GetByte();
            m_Puid = DataIn.GetPerfixString();
            m_RoleId = DataIn.GetUInt();
            m_Money = DataIn.GetInt();
            m_OrderId = DataIn.GetPerfixString();
        }
    }

    // 客户端请求验证充值
    public class GameMsg_UploadChargeInfo : GameMsgBase
    {
        /// <summary>
        /// Created by the field initializer, so the wrapper's doEncode and doDecode can call into
        /// it without a null check.
        /// </summary>
        public CParserUploadRechargeInfo m_UploadRechargeInfo = new CParserUploadRechargeInfo();
        public GameMsg_UploadChargeInfo()
            : base(283)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_UploadRechargeInfo.doEncode(DataOut);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_UploadRechargeInfo.doDecode(DataIn);
            return true;
        }
    }
}
