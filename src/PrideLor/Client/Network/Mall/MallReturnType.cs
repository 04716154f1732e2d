using PrideLor.Client.Network;

namespace PrideLor.Client.Network.Mall
{
    /// <summary>
    /// Codes are implicit from MALL_OK = 0, so the member order is the numeric contract.
    /// </summary>
    public enum MallReturnType
    {
        MALL_OK,	//成功
        MALL_PARAM_ERROR,	                //参数错误
        MALL_NOTOPEN,                       //商城并没有开放（所有需要商品表的操作都受影响）
        MALL_NOTSELL,		                //没有出售或者销售中止（一般用于购买物品）
        MALL_BILL_CASH_NOTENOUGH,			//不够法币
        MALL_BILL_CHANGE_NOTENOUGH,			//不够憋币
        MALL_BILL_MONEY_NOTENOUGH,			//有类型是指定消耗钱的，非线上购买，都是此类型
        MALL_BILL_INCONFORMITY,				//账单约束不符合
        MALL_PAYTYPE_INCONFORMITY,	//付款类型错误
        MALL_ITEMKIST_EMPOTY,			    //物品包已经放满
        MALL_ITEMGRID_NOTENOUGH,		    //物品包剩余空间不够
        MALL_ITEM_UNIQUEEXIST,			    //物品唯一性存在
        MALL_ITEM_NOTRENEW,                 //物品不是时装或复购类型
        MALL_ITEM_MAILTOOMUCH,                //发送邮件数量超过上限
        MALL_ITEM_COUNTERROR,                 //任务清理计数器错误
        MALL_ITEM_SEXERROR,                   //性别资格错误
        MALL_ITEM_FRIENDERROR,                 //好友度资格错误
        MALL_ITEM_SAMEERROR,                 //相同资格错误，如没有异性
        MALL_ITEM_CANNOTBUYBADGECARD,	//任务清理计数器错误
        /// <summary>
        /// MALL_UNKNOWN and MALL_MAX stay last so that MALL_MAX marks the end of the range; new
        /// codes go before them.
        /// </summary>
        MALL_UNKNOWN,						//非法返回值
        MALL_MAX	//最大值
    }
}
