namespace PrideLor.Client.Common
{
    public enum DivorceActionType
    {
        None = 0,
        /// <summary>
        /// Numbering is explicit, so entries can be reordered without changing values 1 to 8.
        /// </summary>
        DA_RequestDivorce = 1,//  主动申请,
        DA_CancelDivorce = 2,//  主动撤销,
        DA_AgreeDivorce = 3,//  被动同意,
        DA_CompulsoryDivorce = 4,//  被动强制,
        DA_MarryWithOther = 5,//  重新结婚,
        DA_Chat = 6,//  聊天,
        DA_Gift = 7,//  送礼物,
        DA_MarryWithHomosexual = 8,//  与同性恋结婚,
    }
}
