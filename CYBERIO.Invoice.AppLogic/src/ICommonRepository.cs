using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Remote common data: terms, banks, about, navigation, version, parameters and code texts.
    /// </summary>
    public interface ICommonRepository
    {
        Response<TermsItem> GetServiceTerm();
        Response<List<AwardBankItem>> GetBankID();
        Response<AboutAPPItem> GetAboutApp(AboutAPPReq req);
        Response<List<IntroduceItem>> GetAppNavigation();
        Response<VersionCheckInfo> GetAppVersion();
        Response<GetParameterResp> GetParameter(GetParameterReq req);
        Response<List<SysCodeText>> GetSysCodeText();
    }
}
