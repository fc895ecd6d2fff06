/*
 * Loads and saves mail settings through a new MailInfoRepository created for each call.
 */
using DataAccess;
using Models;
using System.Net.Mail;

namespace TelreTor.Services.EmailServices
{
    public class EmailInfoService
    {
        #region CTORs
        public EmailInfoService()
        {
        }
        #endregion

        public MailInfo OpenMailInfo()
        {
            MailInfoRepository mailinforepository = new MailInfoRepository();
            return mailinforepository.OpenMailInfo_xml();
        }
        public void SaveMailInfo(MailInfo mailinfo)
        {
            MailInfoRepository mailinforepository = new MailInfoRepository();
            mailinforepository.SaveMailInfo_xml(mailinfo);
        }
    }
}
