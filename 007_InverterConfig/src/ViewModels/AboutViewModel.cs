using System;
using Business.Constants;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using Business.Exceptions;
using Business.CommunicationWrapper;
using InverterConfig.BusinessMediator;
using Business;

namespace InverterConfig.ViewModels
{
    public class AboutViewModel : ReadingViewModel
    {
        private string companyName;
        private string productVersion;
        private string copyright;
        private string websiteUrl;
        private string websiteName;
        private string productName;
        private string logoPath;

        private const int BUILD_YEAR = 2014;

        public AboutViewModel()
            : base()
        {
            ef.Debug("About view model created");
        }
        
        /// <summary>
        /// Every setter here raises PropertyChanged with a string literal, which must match the
        /// property name exactly or bound controls will not refresh.
        /// </summary>
        public string WebsiteUrl  {
            get
            {
                return this.websiteUrl; 
            }
            set
            {
                this.websiteUrl = value;
                this.RaisePropertyChanged("WebsiteUrl");
            }
        }
        
        public string WebsiteName  {
            get
            {
                return this.websiteName; 
            }
            set
            {
                this.websiteName = value;
                this.RaisePropertyChanged("WebsiteName");
            }
        }

        public string LogoPath {
            get
            {
                return this.logoPath;
            }
            set 
            {
                this.logoPath = value;
                this.RaisePropertyChanged("LogoPath");
            }
        }

        public string CompanyName {
            get
            {
                return this.companyName; 
            }
            set
            {
                this.companyName = value;
                this.RaisePropertyChanged("CompanyName");
            }
        }

        public string ProductVersion {
            get
            {
                return this.productVersion; 
            }
            set
            {
                this.productVersion = value;
                this.RaisePropertyChanged("ProductVersion");
            }
        }

        public string Copyright {
            get
            {
                return this.copyright; 
            }
            set
            {
                this.copyright = value;
                this.RaisePropertyChanged("Copyright");
            }
        }

        public string ProductName {
            get
            {
                return this.productName;
            }
            set
            {
                this.productName = value;
                this.RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Assignments run in order. If AssemblyInformation throws partway, the properties set
        /// before the failure keep their new values and the later ones stay null. Only
        /// AssemblyInformationException is caught and handed to ExceptionsManager; any other
        /// exception reaches the caller.
        /// </summary>
        public void ReadParameters()
        {
            try
            {
                this.CompanyName = AssemblyInformation.CompanyName;
                this.ProductVersion = AssemblyInformation.ProductVersion;
                // Joins three parts with single spaces: the fixed prefix, the year or year range
                // from GetYearString, and a fixed company string.
                this.Copyright = String.Format("{0} {1} {2}", "Copyright ©", this.GetYearString() , "CONTOSO SOLAR SYSTEMS");
                this.ProductName = AssemblyInformation.ProductName;
                this.WebsiteUrl = "http://www.contoso-solar.example/";
                // WebsiteName gets the same string as WebsiteUrl, so the displayed link text is
                // the address itself.
                this.WebsiteName = "http://www.contoso-solar.example/";
                this.LogoPath = "..\\Icons\\CompanyLogo.jpg";
            }
            catch(AssemblyInformationException exception)
            {
                ef.Error(exception.MessageText, exception.InnerException);
                ExceptionsManager.HandleException(exception);
            }
        }

        /// <summary>
        /// Uses DateTime.Now, the local clock. In BUILD_YEAR or any earlier year the result is the
        /// build year alone. Three years later it is the build year, a spaced hyphen, then the
        /// build year plus three.
        /// </summary>
        private String GetYearString()
        {
            DateTime now = DateTime.Now;

            return now.Year <= BUILD_YEAR ?
                BUILD_YEAR.ToString() :
                String.Format("{0} - {1}", BUILD_YEAR, now.Year);
        }
    }
}
