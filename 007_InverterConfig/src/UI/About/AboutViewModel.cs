using System;
using InverterConfig.Helpers;
using log4net;
using Business.Exceptions;

namespace InverterConfig.UI.About
{
    public class AboutViewModel : ReadingViewModel
    {
        private const int BUILD_YEAR = 2014;

        private string companyName;
        private string productVersion;
        private string copyright;
        private string websiteUrl;
        private string websiteName;
        private string productName;
        private string logoPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutViewModel"/> class.
        /// </summary>
        public AboutViewModel()
        {
            Ilog.Debug("About view model created");
        }

        /// <summary>
        /// Every setter in this class assigns and raises PropertyChanged without comparing against
        /// the old value, so assigning the same string still notifies bindings.
        /// </summary>
        public string WebsiteUrl
        {
            get { return websiteUrl; }
            set
            {
                websiteUrl = value;
                RaisePropertyChanged("WebsiteUrl");
            }
        }

        public string WebsiteName
        {
            get { return websiteName; }
            set
            {
                websiteName = value;
                RaisePropertyChanged("WebsiteName");
            }
        }

        public string LogoPath
        {
            get { return logoPath; }
            set
            {
                logoPath = value;
                RaisePropertyChanged("LogoPath");
            }
        }

        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                RaisePropertyChanged("CompanyName");
            }
        }

        public string ProductVersion
        {
            get { return productVersion; }
            set
            {
                productVersion = value;
                RaisePropertyChanged("ProductVersion");
            }
        }

        public string Copyright
        {
            get { return copyright; }
            set
            {
                copyright = value;
                RaisePropertyChanged("Copyright");
            }
        }

        public string ProductName
        {
            get { return productName; }
            set
            {
                productName = value;
                RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Hides rather than overrides ReadingViewModel.ReadParameters, so it runs only when called
        /// through an AboutViewModel reference. Assignments happen in order, so if
        /// AssemblyInformation throws, properties set before the failing one keep their new values
        /// and the rest keep their old ones, which is null on a fresh instance.
        /// </summary>
        public void ReadParameters()
        {
            try
            {
                CompanyName = AssemblyInformation.CompanyName;
                ProductVersion = AssemblyInformation.ProductVersion;
                // The year part is read from the clock each time, so calling ReadParameters again
                // after the year changes updates the span.
                Copyright = String.Format("{0} {1} {2}", "Copyright ©", GetYearString(), "NORTHWIND SYSTEMS");
                ProductName = AssemblyInformation.ProductName;
                WebsiteUrl = "http://www.northwind.example/";
                WebsiteName = "http://www.northwind.example/";
                LogoPath = "..\\..\\Icons\\CompanyLogo.jpg";
            }
            catch (AssemblyInformationException e)
            {
                Ilog.Error(e.Message, e.InnerException);
                // The innerException contains the actual exception
                // For developers to get more information about the exception
                // It is therefore used in the error.Log file but not for the user
                // since it gives no relevant information
            }
        }

        /// <summary>
        /// Returns BUILD_YEAR alone while the clock year is not later than it, which includes a
        /// clock set to an earlier year. Otherwise it returns a span, e.g. build year Y and current
        /// year Y+3 give "Y - Y+3".
        /// </summary>
        private String GetYearString()
        {
            DateTime timeNow = DateTime.Now;
            if (timeNow.Year > BUILD_YEAR)
            {
                return String.Format("{0} - {1}", BUILD_YEAR, timeNow.Year);
            }
            return BUILD_YEAR.ToString();
        }
    }
}
