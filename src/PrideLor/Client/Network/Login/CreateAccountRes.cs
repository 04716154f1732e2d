
namespace PrideLor.Client.Network.Login
{
    //账户创建返回
    public enum CreateAccountRes
    {
        /// <summary>
        /// Values are explicit, so they stay fixed even if members are reordered; NONE is 0 and is
        /// not a success.
        /// </summary>
        NONE = 0,
        CREATE_SUCCESS = 1,	//注册成功
        INVALID_PASSWORD_LENGTH = 2,	//密码长度错误
        INVALID_NAME_LENGTH = 3,	//名字长度
        CONTAIN_INVALID_WORDS = 4,	//包含非法字符
        INVALID_NAME_OR_PASSWORD = 5,	//名字或密码为空
        DUPLICATED_ACCOUNT_NAME = 6,   //重名
        DUPLICATED_ACCOUNT_UUID = 7,   //用户uuid已存在
};
}
