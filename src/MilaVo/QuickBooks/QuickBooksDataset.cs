/*
 * Plain bag of QuickBooks company details, all strings that stay null until set; nothing here
 * validates or formats them.
 */
namespace MilaVo.QuickBooks
{
    public class QuickBooksDataset
    {
        public string QBAddress1 { get; set; }
        public string QBAddress2 { get; set; }
        public string QBCompanyCity { get; set; }
        public string QBCompanyFile { get; set; }
        public string QBCompanyId { get; set; }
        public string QBCompanyName { get; set; }
        public string QBCompanyZipCode { get; set; }
        public string QBPhoneNumber { get; set; }
        public string QBWebsite { get; set; }
    }
}
