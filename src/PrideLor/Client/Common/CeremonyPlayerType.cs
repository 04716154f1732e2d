/*
 * Ceremony participant roles: None at zero, then Applicant 1 and Rookie 2.
 */
namespace PrideLor.Client.Common
{
    public enum CeremonyPlayerType
    {
        None = 0,
        Applicant = 1,  // 申请者
        Rookie = 2, //新手
    }
}
