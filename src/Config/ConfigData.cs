/*
 * Plain data holder for the adCd and showComment configuration values.
 */
namespace Config
{
    public class ConfigData
    {
        public int adCd;
        public bool showComment;
    }
}
