namespace SetUp.Utils
{
    public static class ESIUtility
    {
        /// <summary>
        /// The core's command that opens the help topic with this HAP id, e.g.
        /// "qbw:help?hapid=HAP_COMPANY_ACCT_INFO".
        /// </summary>
        public static string GetQBHAPId(string hapId)
        {
            return "qbw:help?hapid=" + hapId;
        }
    }
}
