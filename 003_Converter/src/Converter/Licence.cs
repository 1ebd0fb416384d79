using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using Converter.Common;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// The licence of the converter: the activation and the licensed conversions, as the licence handler of the native
    /// ConverterHelper.dll reports them. Where the library or an activation is missing, every feature is refused.
    /// </summary>
    public class Licence
    {
        /// <summary>
        /// State of the activation, shown by the info button.
        /// </summary>
        public enum ActivationState { Activated, NotActivated, ReactivationComingSoon, Unknown }

        private delegate void LockLicenseFunction(object licHandler, out object featureLock);

        private readonly IntPtr m_hWnd;
        private object m_LicHandler = null;

        // The feature locks are held as long as the licence object lives.
        private readonly List<object> m_listFeatureLocks = new List<object>();

        public bool AperioToMrxs { get; private set; }
        public bool DicomToMrxs { get; private set; }
        public bool HamamatsuToMrxs { get; private set; }
        public bool ImageToMrxs { get; private set; }
        public bool ISyntaxToMrxs { get; private set; }
        public bool OmeTiffToMrxs { get; private set; }
        public bool RocheTiffToMrxs { get; private set; }
        public bool TiffToMrxs { get; private set; }
        public bool MicroCtToMrxs { get; private set; }
        public bool MicroCtToDicom { get; private set; }
        public bool MrxsToMrxs { get; private set; }
        public bool MrxsToDicom { get; private set; }
        public bool MrxsToAperioTiff { get; private set; }
        public bool MrxsToRocheTiff { get; private set; }
        public bool MrxsToTiledTiff { get; private set; }
        public bool MrxsToAnnotationXML { get; private set; }
        public bool ConvertFromCaseManager { get; private set; }
        public bool ConvertToCaseManager { get; private set; }
        public bool ConvertToLocalMrxs { get; private set; }

        /// <summary>
        /// Checks the activation (the native handler may ask for a reactivation in a dialog owned by the given window)
        /// and locks the licensed features.
        /// </summary>
        /// <param name="hWnd">Window handle of the main window</param>
        /// <param name="bWithCommands">Started with command line arguments: no reactivation dialog</param>
        public Licence(IntPtr hWnd, bool bWithCommands)
        {
            m_hWnd = hWnd;
            Load(!bWithCommands);
        }

        /// <summary>
        /// Asks the licence handler to reactivate now and reads the licensed features again.
        /// </summary>
        /// <returns>True when the activation state changed</returns>
        public bool Reactivate()
        {
            ActivationState eBefore = ActivationInfo(out _);

            if (m_LicHandler != null)
            {
                try
                {
                    ConverterHelperWrapper.ReactivateNow(m_LicHandler);
                }
                catch (Exception)
                {
                }
            }

            Load(true);

            return ActivationInfo(out _) != eBefore;
        }

        /// <summary>
        /// Current state of the activation.
        /// </summary>
        /// <param name="sExpirationDate">Date of the next licence check, empty if there is none</param>
        public ActivationState ActivationInfo(out string sExpirationDate)
        {
            sExpirationDate = string.Empty;

            if (m_LicHandler == null)
                return ActivationState.NotActivated;

            try
            {
                bool bActivated = ConverterHelperWrapper.IsActivated(m_LicHandler, out bool bDateExists, out DateTime dateNextCheck, out bool bExpired, out bool bComingSoon);

                if (bDateExists)
                    sExpirationDate = dateNextCheck.ToString("d", CultureInfo.CurrentCulture);

                if (!bActivated || bExpired)
                    return ActivationState.NotActivated;

                if (bComingSoon)
                    return ActivationState.ReactivationComingSoon;

                return ActivationState.Activated;
            }
            catch (Exception)
            {
                return ActivationState.Unknown;
            }
        }

        #region input and output drop-down items

        public void setInMrxs(ComboBoxItem item)
        {
            item.IsEnabled = MrxsToMrxs || MrxsToDicom || MrxsToAperioTiff || MrxsToRocheTiff || MrxsToTiledTiff || MrxsToAnnotationXML;
        }

        public void setInDicom(ComboBoxItem item)
        {
            item.IsEnabled = DicomToMrxs;
        }

        public void setInISyntax(ComboBoxItem item)
        {
            item.IsEnabled = ISyntaxToMrxs;
        }

        public void setInAperio(ComboBoxItem item)
        {
            item.IsEnabled = AperioToMrxs;
        }

        public void setInHamamatsu(ComboBoxItem item)
        {
            item.IsEnabled = HamamatsuToMrxs;
        }

        public void setInOmeTiff(ComboBoxItem item)
        {
            item.IsEnabled = OmeTiffToMrxs;
        }

        public void setInRocheTiff(ComboBoxItem item)
        {
            item.IsEnabled = RocheTiffToMrxs;
        }

        public void setInImage(ComboBoxItem item)
        {
            item.IsEnabled = ImageToMrxs || TiffToMrxs;
        }

        public void setInMicroCT(ComboBoxItem item)
        {
            item.IsEnabled = MicroCtToMrxs || MicroCtToDicom;
        }

        public void setOutMrxs(ComboBoxItem item, SlideFormat eInputFormat)
        {
            switch (eInputFormat)
            {
                case SlideFormat.MRXS:
                    item.IsEnabled = MrxsToMrxs;
                    break;
                case SlideFormat.DICOM:
                    item.IsEnabled = DicomToMrxs;
                    break;
                case SlideFormat.ISYNTAX:
                    item.IsEnabled = ISyntaxToMrxs;
                    break;
                case SlideFormat.SVS:
                    item.IsEnabled = AperioToMrxs;
                    break;
                case SlideFormat.NDPI:
                case SlideFormat.VMS:
                    item.IsEnabled = HamamatsuToMrxs;
                    break;
                case SlideFormat.OME_TIFF:
                    item.IsEnabled = OmeTiffToMrxs;
                    break;
                case SlideFormat.ROCHE:
                    item.IsEnabled = RocheTiffToMrxs;
                    break;
                case SlideFormat.JPG:
                case SlideFormat.PNG:
                case SlideFormat.BMP:
                case SlideFormat.JP2:
                    item.IsEnabled = ImageToMrxs;
                    break;
                case SlideFormat.TIFF:
                case SlideFormat.SIMPLE_TIFF:
                    item.IsEnabled = TiffToMrxs;
                    break;
                case SlideFormat.MICRO_CT:
                    item.IsEnabled = MicroCtToMrxs;
                    break;
                default:
                    item.IsEnabled = false;
                    break;
            }
        }

        public void setOutDicom(ComboBoxItem item, SlideFormat eInputFormat)
        {
            item.IsEnabled = (eInputFormat == SlideFormat.MRXS && MrxsToDicom) || (eInputFormat == SlideFormat.MICRO_CT && MicroCtToDicom);
        }

        public void setOutRocheTiff(ComboBoxItem item, SlideFormat eInputFormat)
        {
            item.IsEnabled = eInputFormat == SlideFormat.MRXS && MrxsToRocheTiff;
        }

        public void setOutTiledTiff(ComboBoxItem item, SlideFormat eInputFormat)
        {
            item.IsEnabled = eInputFormat == SlideFormat.MRXS && MrxsToTiledTiff;
        }

        public void setOutAperioTiff(ComboBoxItem item, SlideFormat eInputFormat)
        {
            item.IsEnabled = eInputFormat == SlideFormat.MRXS && MrxsToAperioTiff;
        }

        public void setOutAnnotationXML(ComboBoxItem item, SlideFormat eInputFormat)
        {
            item.IsEnabled = eInputFormat == SlideFormat.MRXS && MrxsToAnnotationXML;
        }

        #endregion

        /// <summary>
        /// Gets the licence handler and locks the licensed features. Without the native library, without a handler or
        /// without an activation all features stay refused.
        /// </summary>
        private void Load(bool bReactivationEnabled)
        {
            RefuseAllFeatures();
            m_listFeatureLocks.Clear();
            m_LicHandler = null;

            try
            {
                m_LicHandler = ConverterHelperWrapper.CheckActivationAndReactivate(m_hWnd, bReactivationEnabled);
            }
            catch (Exception) // DllNotFoundException, TypeInitializationException, COMException, ...
            {
                m_LicHandler = null;
                return;
            }

            ActivationState eState = ActivationInfo(out _);
            if (eState != ActivationState.Activated && eState != ActivationState.ReactivationComingSoon)
                return;

            // Converting MRXS to MRXS and to annotation XML belongs to every activated licence.
            MrxsToMrxs = true;
            MrxsToAnnotationXML = true;

            DicomToMrxs = Lock(ConverterHelperWrapper.LockLicenseDicomToMRXS);
            ISyntaxToMrxs = Lock(ConverterHelperWrapper.LockLicenseISyntaxToMRXS);
            AperioToMrxs = Lock(ConverterHelperWrapper.LockLicenseSVSToMRXS);
            HamamatsuToMrxs = Lock(ConverterHelperWrapper.LockLicenseNDPToMRXS);
            OmeTiffToMrxs = Lock(ConverterHelperWrapper.LockLicenseOmeTiffToMRXS);
            RocheTiffToMrxs = Lock(ConverterHelperWrapper.LockLicenseRocheTiffToMRXS);
            TiffToMrxs = Lock(ConverterHelperWrapper.LockLicensePlainTiffToMRXS);
            ImageToMrxs = Lock(ConverterHelperWrapper.LockLicensePlainImageToMRXS);
            MicroCtToMrxs = Lock(ConverterHelperWrapper.LockLicenseMicroCTToMRXS);
            MicroCtToDicom = Lock(ConverterHelperWrapper.LockLicenseMicroCTToDicom);
            MrxsToDicom = Lock(ConverterHelperWrapper.LockLicenseMRXSToDicom);
            MrxsToAperioTiff = Lock(ConverterHelperWrapper.LockLicenseMRXSToSVS);
            MrxsToRocheTiff = Lock(ConverterHelperWrapper.LockLicenseMRXSToRocheTiff);
            MrxsToTiledTiff = Lock(ConverterHelperWrapper.LockLicenseMRXSToTiledTiff);
            ConvertFromCaseManager = Lock(ConverterHelperWrapper.LockLicenseConvertFromCaseManager);
            ConvertToCaseManager = Lock(ConverterHelperWrapper.LockLicenseConvertToCaseManager);
            ConvertToLocalMrxs = Lock(ConverterHelperWrapper.LockLicenseConvertToLocalMrxs);
        }

        /// <summary>
        /// Locks one feature; the licence handler refuses (with an error HRESULT) a feature that is not licensed.
        /// </summary>
        private bool Lock(LockLicenseFunction lockLicense)
        {
            try
            {
                lockLicense(m_LicHandler, out object featureLock);
                if (featureLock == null)
                    return false;

                m_listFeatureLocks.Add(featureLock);
                return true;
            }
            catch (Exception) // COMException: not licensed
            {
                return false;
            }
        }

        private void RefuseAllFeatures()
        {
            AperioToMrxs = false;
            DicomToMrxs = false;
            HamamatsuToMrxs = false;
            ImageToMrxs = false;
            ISyntaxToMrxs = false;
            OmeTiffToMrxs = false;
            RocheTiffToMrxs = false;
            TiffToMrxs = false;
            MicroCtToMrxs = false;
            MicroCtToDicom = false;
            MrxsToMrxs = false;
            MrxsToDicom = false;
            MrxsToAperioTiff = false;
            MrxsToRocheTiff = false;
            MrxsToTiledTiff = false;
            MrxsToAnnotationXML = false;
            ConvertFromCaseManager = false;
            ConvertToCaseManager = false;
            ConvertToLocalMrxs = false;
        }
    }
}
