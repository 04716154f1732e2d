/*
 * Result codes for renaming a role; zero is success, others are failure reasons.
 */
namespace PrideLor.Client.Common
{
    public enum ChangeRoleNameResult
    {
        CHANGEROLENAME_SUCCESS = 0,
        CHANGEROLENAME_INVADROLENAME = 1,
        CHANGEROLENAME_DUPILICATED = 2,
        CHANGEROLENAME_CD = 3,
    }
}
