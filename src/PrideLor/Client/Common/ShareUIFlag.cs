/*
 * Share sources Mall 1 and Studio 2, bracketed by None 0 and Max 3.
 */
namespace PrideLor.Client.Common
{
    public enum ShareUIFlag
    {
        None = 0,
        Mall = 1, // 商城
        Studio = 2,//个人形象设计馆
        Max = 3,
    }
}
