using System;
using System.Text;
using Devart.Shell;


namespace App.ProductInfo
{
    internal sealed class DataGeneratorProductInfo : ProductInfoBase
    {
        public DataGeneratorProductInfo()
        {
            const string ProductWebNamespace = "sytator/oracle/data-generator/";

            const string domainName = "www.vendor.example/";
            const string httpDomainName = "http://vendor.example/";

            //  Identification base

            DeprecatedSetMajorMinor
            (
                new Guid("{B9229D49-CAD4-40FA-BDC3-F705D6F07870}"),
                new Guid("{A5AD3C2A-A619-4F7B-A077-A113DB2AEF2C}"),
                "100"
            );

            //  Strings that depend on identification base

            //SrvCenter base
            SetRegistratorBaseUrl(domainName + ProductInfoBase.GetLocalizedUrlPart(true) + ProductWebNamespace);

            // Ordering page
            SetOrderURL(domainName + ProductWebNamespace + "ordering.html");

            //forum
            SetForumUrl("http://forums.vendor.example/" + ProductInfoBase.GetLocalizedUrlPart(true) + "viewforum.php?f=22");

            //feedback
            string srvBaseUrl = httpDomainName + ProductInfoBase.GetLocalizedUrlPart(true) + ProductWebNamespace + "feedback/?pn={0}&pv={1}&s=2";
            // The product name has its spaces replaced by %20 so it can sit in the query string; a
            // name of "Data Generator" fills the first placeholder as Data%20Generator, and the
            // version fills the second.
            SetFeedbackUrl(string.Format(srvBaseUrl,
                GetProductName().Replace(" ", "%20"), Version, System.Globalization.CultureInfo.InvariantCulture));

            //updates service
            SetUpdateServiceProductKey("Devart.DataGeneratorOracle" + ProductInfoBase.GetBuildTypeSuffix(BuildType, false));

            // Support page
            SetSupportUrl(domainName + ProductInfoBase.GetLocalizedUrlPart(true) + ProductWebNamespace + "support.html");

            SetBlogUrl("http://blog.vendor.example/category/sytator-oracle");

            // Help page
            SetHelpTopicsBasePageUrl("sytator/oracle/data-generator");
            SetHelpPageIndexUrl(null);

            // misc urls
            PrivacyPolicyUrl = string.Empty;

            SetRegisteredClientDataBaseProductUrl(domainName + "sytator/oracle/studio/");

            SetLockedFeaturesRestrictionMessage(string.Format(Devart.SytaTor.SR.RestrictedFunctionalityMessage, "sytaTor Studio"));

            SetCommercialHelpKeyBaseUrl(string.Format("{0}{1}docs/", httpDomainName, ProductWebNamespace));
        }

        public override string GetString(ProductInfoString productInfoString)
        {
            switch (productInfoString)
            {
                case ProductInfoString.Copyright:
                    // The year is read from the local clock on each call, so the text follows the
                    // current year. The text is formatted with the shell's locale.
                    return string.Format(ServiceManager.Shell.LocaleInfo, StringsRes.DevartCopyrightFormat, DateTime.Now.Year);

                default:
                    // Every other string kind keeps the base class's answer.
                    return base.GetString(productInfoString);
            }
        }
    }
}
