/*
 * Returns the MD5 digest of a string as hex, using FormsAuthentication's config-file hashing
 * helper.
 */
namespace DsmsWebProject.common
{
    public static class Common
    {
        public static string ConvertToMD5(string inStr)
        {
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(inStr, "MD5");
        }
    }
}
