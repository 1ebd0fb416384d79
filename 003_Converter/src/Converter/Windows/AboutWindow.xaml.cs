using System.Windows;
using Converter.XliffEnums;

namespace Converter
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml: the version of the converter, its activation and its licensed features.
    /// </summary>
    public partial class AboutWindow : Window
    {
        private readonly Licence m_Licence;

        /// <summary>
        /// True when a reactivation changed the licence.
        /// </summary>
        public bool IsLicenseChanged { get; private set; }

        public AboutWindow(Licence licence)
        {
            InitializeComponent();

            m_Licence = licence;

            textApplication.Text = _calvoNor.VersionInformation._ApplicationName;
            textVersion.Text = _calvoNor.VersionInformation._UserVersion + " (" + _calvoNor.VersionInformation.ProductVersionInfo + ")";
            textCopyright.Text = _calvoNor.VersionInformation.Copyright;

            ShowLicence();
        }

        private void ShowLicence()
        {
            Licence.ActivationState eState = m_Licence.ActivationInfo(out string strExpirationDate);

            if (eState == Licence.ActivationState.Activated || eState == Licence.ActivationState.ReactivationComingSoon)
            {
                textActivation.Text = strExpirationDate == string.Empty
                    ? App.ResourceLocalizer.GetString(RESOURCES.labelLicHandlingActivated)
                    : App.ResourceLocalizer.GetString(RESOURCES.labelLicHandlingActivatedUntil) + " " + strExpirationDate;
            }
            else
            {
                textActivation.Text = App.ResourceLocalizer.GetString(RESOURCES.labelLicHandlingNotActivated);
            }

            listFeatures.Items.Clear();
            AddFeature(RESOURCES.labelLicHandlingMRXSToMRXS, m_Licence.MrxsToMrxs);
            AddFeature(RESOURCES.labelLicHandlingMRXSToDICOM, m_Licence.MrxsToDicom);
            AddFeature(RESOURCES.labelLicHandlingMRXSToSVS, m_Licence.MrxsToAperioTiff);
            AddFeature(RESOURCES.labelLicHandlingMRXSToROCHETIFF, m_Licence.MrxsToRocheTiff);
            AddFeature(RESOURCES.labelLicHandlingMRXSToTIFF, m_Licence.MrxsToTiledTiff);
            AddFeature(RESOURCES.labelLicHandlingMRXSToANNOTATIONXML, m_Licence.MrxsToAnnotationXML);
            AddFeature(RESOURCES.labelLicHandlingDICOMToMRXS, m_Licence.DicomToMrxs);
            AddFeature(RESOURCES.labelLicHandlingISYNTAXToMRXS, m_Licence.ISyntaxToMrxs);
            AddFeature(RESOURCES.labelLicHandlingSVSToMRXS, m_Licence.AperioToMrxs);
            AddFeature(RESOURCES.labelLicHandlingNDPToMRXS, m_Licence.HamamatsuToMrxs);
            AddFeature(RESOURCES.labelLicHandlingOMETIFFToMRXS, m_Licence.OmeTiffToMrxs);
            AddFeature(RESOURCES.labelLicHandlingROCHETIFFToMRXS, m_Licence.RocheTiffToMrxs);
            AddFeature(RESOURCES.labelLicHandlingTIFFToMRXS, m_Licence.TiffToMrxs);
            AddFeature(RESOURCES.labelLicHandlingPLAINIMAGEToMRXS, m_Licence.ImageToMrxs);
            AddFeature(RESOURCES.labelLicHandlingMICROCTToMRXS, m_Licence.MicroCtToMrxs);
            AddFeature(RESOURCES.labelLicHandlingMICROCTToDICOM, m_Licence.MicroCtToDicom);
            AddFeature(RESOURCES.labelLicHandlingConvertFromCaseManager, m_Licence.ConvertFromCaseManager);
            AddFeature(RESOURCES.labelLicHandlingConvertToCaseManager, m_Licence.ConvertToCaseManager);
            AddFeature(RESOURCES.labelLicHandlingConvertToLocal, m_Licence.ConvertToLocalMrxs);
        }

        private void AddFeature(RESOURCES eFeature, bool bLicensed)
        {
            listFeatures.Items.Add(App.ResourceLocalizer.GetString(eFeature) + ": " +
                App.ResourceLocalizer.GetString(bLicensed ? RESOURCES.labelLicHandlingActivated : RESOURCES.labelLicHandlingNotLicensed));
        }

        private void btnReactivate_Click(object sender, RoutedEventArgs e)
        {
            if (m_Licence.Reactivate())
                IsLicenseChanged = true;

            ShowLicence();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
