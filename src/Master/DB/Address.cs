namespace taxi.Master.DB
{
    using System.Linq;

    public static class Address
    {
        /// <summary>
        /// Joins the address parts into one address, separated by a space; blank parts are left
        /// out.
        /// </summary>
        public static string GetAddress(string[] pParts)
        {
            return string.Join(" ", pParts.Where(_Part => !string.IsNullOrWhiteSpace(_Part)).Select(_Part => _Part.Trim()));
        }
    }
}
