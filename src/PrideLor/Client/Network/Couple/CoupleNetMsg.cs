/*
 * Message classes for the couple feature. Each class derives from GameMsgBase, holds a few public
 * fields, and moves them to or from network buffers. doEncode writes the fields with PutUInt,
 * PutString, PutBool and PutByte, and doDecode reads them back in the same order with the matching
 * Get calls. Adding, removing or reordering a field therefore means changing both methods and the
 * peer's layout together. Constructors give the base either a numeric literal or a GameMsgType or
 * CMD value cast to ushort. Every S2C class here also has a static CreateMsg factory returning a
 * new instance; no C2S class here has one.
 */
using UnityEngine;
using PrideLor.Client.Common.Json;

namespace PrideLor.Client.Network.Couple
{
	/// <summary>
	/// Carries a single role id. It has no CreateMsg factory, so nothing in this file creates it
	/// from incoming data; it is filled by setting m_RoleId directly.
	/// </summary>
	public class GameMsg_C2S_AcceptCoupleApply : GameMsgBase
    {
        public uint m_RoleId;

        public GameMsg_C2S_AcceptCoupleApply()
            : base(5381)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);

            return true;
        }
        /// <summary>
        /// Reads exactly the one uint that doEncode writes, so an encode followed by a decode
        /// restores m_RoleId unchanged.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Five-field message whose wire order is pair id, role id, role name, date, then
    /// m_nSmallRoleId.
    /// </summary>
    public class GameMsg_S2C_AcceptCoupleRequestSuc : GameMsgBase
    {
        public uint m_PairId;
        public uint m_RoleId;
        /// <summary>
        /// Starts as the empty string, so encoding a fresh instance passes PutString an empty value
        /// rather than null.
        /// </summary>
        public string m_RoleName = string.Empty;
        public uint m_CoupleDate;
         public uint m_nSmallRoleId;

         public GameMsg_S2C_AcceptCoupleRequestSuc()
            : base((ushort)GameMsgType.MSG_S2C_AcceptCoupleRequestSuc)
        {
        }

        /// <summary>
        /// The wire order is two uints, a string, then two more uints. Reading m_CoupleDate before
        /// m_RoleName would make the string read consume the date's bytes and shift every later
        /// field.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PairId = DataIn.GetUInt();
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            m_CoupleDate = DataIn.GetUInt();
            m_nSmallRoleId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_PairId);
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            DataOut.PutUInt(m_CoupleDate);
            DataOut.PutUInt(m_nSmallRoleId);
            return true;
        }

        /// <summary>
        /// Returns a new instance typed as GameMsgBase with every field at its default until
        /// doDecode fills it.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptCoupleRequestSuc();
        }
    }

    /// <summary>
    /// Failure reply whose whole payload is one error string.
    /// </summary>
    public class GameMsg_S2C_AcceptCoupleRequestFail : GameMsgBase
    {
        public string m_strError = string.Empty;
            public GameMsg_S2C_AcceptCoupleRequestFail()  : base((ushort)GameMsgType.MSG_S2C_AcceptCoupleRequestFail)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptCoupleRequestFail();
        }
    }

        /// <summary>
        /// Refusal carries the role id followed by a reason string. If the reason is never set, it
        /// goes out as the empty string from the initializer.
        /// </summary>
        public class GameMsg_C2S_RefuseCoupleApply : GameMsgBase
    {
        public uint m_RoleId;
        public string m_Reason = string.Empty;

            public GameMsg_C2S_RefuseCoupleApply() : base(5384)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_Reason);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_Reason = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// Has the same fields as GameMsg_S2C_AcceptCoupleRequestSuc plus m_Agree and m_Reason, which
    /// sit between m_CoupleDate and m_nSmallRoleId on the wire.
    /// </summary>
    public class GameMsg_S2C_GetCoupleReply : GameMsgBase
    {
        public uint m_PairId;
        public uint m_RoleId;
        public string m_RoleName = string.Empty;
        public uint m_CoupleDate;
        public bool m_Agree; //是否同意
        public string m_Reason = string.Empty;
         public uint m_nSmallRoleId;

         public GameMsg_S2C_GetCoupleReply()
            : base((ushort)GameMsgType.MSG_S2C_GetCoupleReply)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PairId = DataIn.GetUInt();
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            m_CoupleDate = DataIn.GetUInt();
            // The bool must stay between the date and the reason in both methods. Otherwise the
            // reason string and the trailing uint are read from the wrong position.
            m_Agree = DataIn.GetBool();
            m_Reason = DataIn.GetPerfixString();
         m_nSmallRoleId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_PairId);
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            DataOut.PutUInt(m_CoupleDate);
            DataOut.PutBool(m_Agree);
            DataOut.PutString(m_Reason);
            DataOut.PutUInt(m_nSmallRoleId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCoupleReply();
        }
    }

        /// <summary>
        /// Sends only the target role id as one uint.
        /// </summary>
        public class GameMsg_C2S_RequestSeparate : GameMsgBase
    {
        public uint m_TargetId;

        public GameMsg_C2S_RequestSeparate() : base(5386)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TargetId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TargetId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Has no payload. Both codec methods return true without touching the buffer, so receiving the
    /// message is the whole signal.
    /// </summary>
    public class GameMsg_S2C_RequestSeparateSuc : GameMsgBase
    {
        public GameMsg_S2C_RequestSeparateSuc() : base((ushort)GameMsgType.MSG_S2C_RequestSeparateSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestSeparateSuc();
        }
    }

    public class GameMsg_S2C_RequestSeparateFail : GameMsgBase
    {
        public string m_Error = string.Empty;

        public GameMsg_S2C_RequestSeparateFail()
            : base((ushort)GameMsgType.MSG_S2C_RequestSeparateFail)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestSeparateFail();
        }
    }

    /// <summary>
    /// Takes its id from CMD rather than GameMsgType. The payload is a role id followed by a role
    /// name.
    /// </summary>
    public class GameMsg_S2C_NotifyBeSeparated : GameMsgBase
    {
        public uint m_RoleId;
        public string m_RoleName = string.Empty;

        public GameMsg_S2C_NotifyBeSeparated()
            : base((ushort)CMD.CMD_NOTIFY_BE_SEPERATED)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyBeSeparated();
        }
    }

    /// <summary>
    /// Uses the same one-uint layout as GameMsg_C2S_RequestSeparate and differs only in the literal
    /// passed to the base constructor.
    /// </summary>
    public class GameMsg_C2S_RequestDivorce : GameMsgBase
    {
        public uint m_TargetId;

        public GameMsg_C2S_RequestDivorce()
            : base(5393)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TargetId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TargetId = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_S2C_RequestDivorceSuc : GameMsgBase
    {
        /// <summary>
        /// The sole payload is a uint, written with PutUInt and read with GetUInt.
        /// </summary>
        public uint m_bSmallRoleId;
        public GameMsg_S2C_RequestDivorceSuc() : base((ushort)GameMsgType.MSG_S2C_RequestDivorceSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
                      m_bSmallRoleId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_bSmallRoleId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestDivorceSuc();
        }
    }

    public class GameMsg_S2C_RequestDivorceFail : GameMsgBase
    {
        public byte m_ErrorType;
        public string m_Error = string.Empty;

        public GameMsg_S2C_RequestDivorceFail()
            : base((ushort)GameMsgType.MSG_S2C_RequestDivorceFail)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestDivorceFail();
        }
    }

    /// <summary>
    /// Same role-id-then-name layout as GameMsg_S2C_NotifyBeSeparated, under its own CMD value.
    /// </summary>
    public class GameMsg_S2C_NotifyBeDivorced : GameMsgBase
    {
        public uint m_RoleId;
        public string m_RoleName = string.Empty;
        public GameMsg_S2C_NotifyBeDivorced()
            : base((ushort)CMD.CMD_NOTIFY_BE_DIVORCED)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyBeDivorced();
        }
    }

    /// <summary>
    /// One uint payload, read and written as the only field.
    /// </summary>
    public class GameMsg_S2C_UpdateCoupleIntimacy : GameMsgBase
    {
        public uint m_NewIntimacy;
        public GameMsg_S2C_UpdateCoupleIntimacy()
            : base((ushort)CMD.CMD_REFRESH_COUPLE_INTIMACY)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewIntimacy = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_NewIntimacy);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCoupleIntimacy();
        }
    }

    /// <summary>
    /// The title comes first as a byte, then the intimacy as a uint. Reading the uint first would
    /// pull the title byte into it and leave the buffer misaligned.
    /// </summary>
    public class GameMsg_S2C_UpdateCoupleTitle : GameMsgBase
    {
        public byte m_NewTitle;
        public uint m_NewIntimacy;
        public GameMsg_S2C_UpdateCoupleTitle()
            : base((ushort)CMD.CMD_REFRESH_COUPLE_TITLE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewTitle = DataIn.GetByte();
            m_NewIntimacy = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_NewTitle);
            DataOut.PutUInt(m_NewIntimacy);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCoupleTitle();
        }
    }

    /// <summary>
    /// One string payload, which defaults to the empty string if never set.
    /// </summary>
    public class GameMsg_S2C_UpdateCoupleName : GameMsgBase
    {
        public string m_NewName = string.Empty;
        public GameMsg_S2C_UpdateCoupleName()
            : base((ushort)CMD.CMD_REFRESH_COUPLE_NAME)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCoupleName();
        }
    }

    /// <summary>
    /// Sends the new declaration text. This class and the Suc, Fail and Notify classes after it
    /// pass consecutive literals to the base, and each carries a single string.
    /// </summary>
    public class GameMsg_C2S_ChangeLoveDeclaration : GameMsgBase
    {
        public string m_NewDeclaration = string.Empty;

        public GameMsg_C2S_ChangeLoveDeclaration()
            : base(5400)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewDeclaration);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewDeclaration = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// Holds one declaration string, decoded with the same single-string layout the request uses.
    /// </summary>
    public class GameMsg_S2C_ChangeLoveDeclarationSuc : GameMsgBase
    {
        public string m_NewDeclaration = string.Empty;

        public GameMsg_S2C_ChangeLoveDeclarationSuc()
            : base(5401)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewDeclaration = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewDeclaration);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeLoveDeclarationSuc();
        }
    }

    /// <summary>
    /// Failure reply carrying one error string.
    /// </summary>
    public class GameMsg_S2C_ChangeLoveDeclarationFail : GameMsgBase
    {
        public string m_Error = string.Empty;

        public GameMsg_S2C_ChangeLoveDeclarationFail()
            : base(5402)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeLoveDeclarationFail();
        }
    }

    /// <summary>
    /// Carries the declaration as a single string. Like the other S2C classes here, it has a
    /// CreateMsg factory.
    /// </summary>
    public class GameMsg_S2C_NotifyChangeLoveDeclaration : GameMsgBase
    {
        public string m_NewDeclaration = string.Empty;

        public GameMsg_S2C_NotifyChangeLoveDeclaration()
            : base(5403)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewDeclaration = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewDeclaration);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyChangeLoveDeclaration();
        }
    }
}
