using System;
using System.IO;
using System.Linq;
using System.Text;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik 
{
    /// <summary>
    /// The File target is used to write DICOM data to a file System.
    /// Must be instantiated aith a BasePath to set the output folder of the files.
    /// BaseFileName, NamePostfix, FileExtension and other flags must be set before
    /// write functions are called
    /// </summary>
    public class FileTarget : ITarget
    {
        /// <summary>
        /// Creates a new file target.
        /// </summary>
        /// <param name="OmitBOT">When set to True the Basic Offset Table will be omitted.</param>
        /// <param name="UseExtendedOffsetTable">Extended offset table is used instead of BOT</param>
        /// <param name="BasePath">Path to DICOM (WSI) files. If not specified the files will be written into the Working directory</param>
        public FileTarget(bool OmitBOT, bool UseExtendedOffsetTable, string BasePath = "")
        {
            this.BasePath = BasePath;
            FileExtension = ".dcm";
            BaseFileName = "";
            NamePostfix = "";
            UseImageFlavorName = false;
            UseInstanceNumber = false;
            UseInstanceUID = false;
            UseInConcatenationNumber = false;
            UseConcatenationUID = false;
            ExplicitLengthSequences = true;
            this.OmitBOT = OmitBOT;
            this.UseExtendedOffsetTable = UseExtendedOffsetTable;
        }

        /// <summary>
        /// Copy the settings from an other File target
        /// </summary>
        /// <param name="Source">The source</param>
        public void InitFrom(FileTarget Source)
        {
            BasePath = Source.BasePath;
            BaseFileName = Source.BaseFileName;
            NamePostfix = Source.NamePostfix;
            FileExtension = Source.FileExtension;
            UseImageFlavorName = Source.UseImageFlavorName;
            UseInstanceNumber = Source.UseInstanceNumber;
            UseInstanceUID = Source.UseInstanceUID;
            UseInConcatenationNumber = Source.UseInConcatenationNumber;
            UseConcatenationUID = Source.UseConcatenationUID;
            ExplicitLengthSequences = Source.ExplicitLengthSequences;
            OmitBOT = Source.OmitBOT;
            UseExtendedOffsetTable = Source.UseExtendedOffsetTable;
        }

        #region Class Constants

        /// <summary>
        /// Defines the default separator used in file naming.
        /// </summary>
        public const char c_IdSeparator = '_';

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the base file path which will be used to filter Dicom files.
        /// </summary>
        public string BasePath { get; set; }

        /// <summary>
        /// Gets or sets the base file name. Files will always have a Dicom file extension.
        /// </summary>
        public string BaseFileName { get; set; }

        /// <summary>
        /// Gets or sets the name postfix.
        /// </summary>
        public string NamePostfix { get; set; }

        /// <summary>
        /// File extension.
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// When set to True, the image flavor name is used in the file names.
        /// </summary>
        public bool UseImageFlavorName { get; set; }
        
        /// <summary>
        /// When set to True. the instance number is used in the file name
        /// </summary>
        public bool UseInstanceNumber { get; set; }

        /// <summary>
        /// When set to True. the SOP instance UID is used in the file name
        /// </summary>
        public bool UseInstanceUID { get; set; }
        
        /// <summary>
        /// When set to True, the in-concatenation number is used in the file name.
        /// </summary>
        public bool UseInConcatenationNumber { get; set; }
        
        /// <summary>
        /// When set to True, the concatenation UID is used in the file name.
        /// </summary>
        public bool UseConcatenationUID { get; set; }
        
        /// <summary>
        /// When set to True, the Basic Offset Table is left out of the DICOM file.
        /// </summary>
        public bool OmitBOT { get; set; }

        /// <summary>
        /// When set to True, the Extended Offset table is used instead of the BOT.
        /// </summary>
        public bool UseExtendedOffsetTable { get; set; }

        /// <summary>
        /// Sequence and its items are normally written with undefined length to match the C++ library DICOM writer
        /// </summary>
        public bool ExplicitLengthSequences { get; set; }

        #endregion

        /// <summary>
        /// Writes a DICOM file into the path built from <see cref="BasePath"/> and the file naming settings.
        /// </summary>
        /// <param name="imageIndex">Index of the image to be created.</param>
        /// <param name="TransferSyntax">Transfer syntax UID of the image.</param>
        /// <param name="ImageFlavorName">Description of the image.</param>
        /// <param name="CanOverwrite">Its value is True, if the function is allowed to overwrite an already existing file path, default: False.</param>
        /// <returns>Path of the image.</returns>
        public string Write(IDcmDataSet Data, 
            int imageIndex, 
            string TransferSyntax,
            string ImageFlavorName = "", 
            int InstanceOrderNumber = 0,
            string InstanceUID = "",
            int InConcatenationNumber = -1, 
            string ConcatenationUID = "",
            bool CanOverwrite = false)
        {
            // Here we check if certain conditions are met meaning
            // that there might be a file with the same path
            // If not, we throw an exception
            if (Data.Get<string>(Keyword.ConcatenationUID) != null)
            {
                if ((!UseInConcatenationNumber && !UseInstanceUID && !UseInstanceNumber)
                    || (UseInConcatenationNumber && !UseInstanceUID && !UseInstanceNumber && !UseConcatenationUID)) 
                {
                    throw new System.InvalidOperationException("Unique file names cannot be guaranteed for concatenations");
                }
            }
            
            string DicomFilePath;

            DicomFilePath = CreateDicomFilename(ImageFlavorName, InstanceOrderNumber, InstanceUID, InConcatenationNumber, ConcatenationUID);

            // We don't want a mistake that costs a user hours.
            // An overwrite needs to be explicitly asked for
            if (!CanOverwrite && File.Exists(DicomFilePath))
                throw new FilePathCollisionException("A file with the same path already exists!");

            try
            {
                Data.Write(DicomFilePath, TransferSyntax, OmitBOT, UseExtendedOffsetTable, ExplicitLengthSequences);
                Data.Dispose();
            }
            catch
            {
                CleanUp(DicomFilePath);
                throw;
            }

            return DicomFilePath;
        }

        /// <summary>
        /// Creates a Path for a new file. Always appends file extension.
        /// </summary>
        /// <param name="ImageFlavorName"></param>
        /// <param name="InstanceNumber"></param>
        /// <returns>Path for a new Dicom file.</returns>
        public string CreateDicomFilename(string ImageFlavorName, int InstanceNumber, string InstanceUID, int InConcatenationNumber, string ConcatenationUID)
        {
            if (String.IsNullOrEmpty(BaseFileName) && !UseImageFlavorName && !UseInstanceNumber && !UseInstanceUID)
            {
                throw new DicomWSIWriterException("File name collision is highly likely!", Errors.FileNameSettingsError);
            }

            if (!String.IsNullOrEmpty(ConcatenationUID) && !UseInConcatenationNumber && !UseInstanceUID)
            {
                throw new DicomWSIWriterException("File names would collide!", Errors.FileNameSettingsError);
            }

            StringBuilder builder = new StringBuilder();

            // If empty, current directory is used
            if (String.IsNullOrEmpty(BasePath))
            {
                if (!String.IsNullOrEmpty(BaseFileName))
                { 
                    builder.Append(BaseFileName);
                }
            }
            else
            {
                builder.Append(BasePath);

                // add missing DirectorySeparatorChar for windows/linux when BasePath has missing entry
                if (BasePath.Last<char>() != Path.DirectorySeparatorChar)
                    builder.Append(Path.DirectorySeparatorChar);
                
                if (!String.IsNullOrEmpty(BaseFileName))
                {
                    builder.Append(BaseFileName);
                }
            }

            // NOTE: only add separator when BaseFileName is not empty
            // This allows the user to set it to empty string.
            if (!String.IsNullOrEmpty(BaseFileName))
            {
                if (UseImageFlavorName || UseInstanceUID || UseInstanceNumber || UseConcatenationUID || UseInConcatenationNumber)
                {
                    builder.Append(c_IdSeparator);
                }
            }

            bool hadBefore = false;

            if (UseImageFlavorName)
            {
                builder.Append(ImageFlavorName);
                hadBefore = true;
            }

            if (UseInstanceUID)
            {
                if (hadBefore)
                    builder.Append(c_IdSeparator);
                builder.Append(InstanceUID);
                hadBefore = true;
            }

            if (UseInstanceNumber)
            {
                if (hadBefore)
                    builder.Append(c_IdSeparator);
                builder.Append(InstanceNumber);
                hadBefore = true;
            }

            if (UseConcatenationUID && !String.IsNullOrEmpty(ConcatenationUID))
            {
                if (hadBefore)
                    builder.Append(c_IdSeparator);
                builder.Append(ConcatenationUID);
                hadBefore = true;
            }

            if (UseInConcatenationNumber && (InConcatenationNumber >= 0))
            {
                if (hadBefore)
                    builder.Append(c_IdSeparator);
                builder.Append(InConcatenationNumber);
                hadBefore = true;
            }

            if (hadBefore && NamePostfix.Length > 0)
            { 
                builder.Append(c_IdSeparator);
                builder.Append(NamePostfix);
                hadBefore = true;
            }

            if (!String.IsNullOrEmpty(FileExtension))
            {
                builder.Append(FileExtension);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Stops the working thread of this <see cref="FileTarget"/> instance.
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// Writes a DICOM data set to a file system, specified by <paramref name="FilePath"/>.
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="FilePath"></param>
        /// <param name="CanOverwrite">Its value is True, if the function is allowed to overwrite an already existing file path, default: False.</param>
        public static void Write(IDcmDataSet Data, string FilePath, bool CanOverwrite = false)
        {
            // We don't want a mistake that costs a user hours.
            // An overwrite needs to be explicitly asked for
            if (!CanOverwrite && File.Exists(FilePath))
                throw new FilePathCollisionException("A file with the same path already exists!");

            try
            {
                Data.Write(FilePath, TypeHelper.ExplicitVRLittleEndian, true, false, true);
                Data.Dispose();
            }
            catch
            {
                CleanUp(FilePath);
                throw;
            }
        }

        /// <summary>
        /// The implementation is dummy here.
        /// For Stow RS implementations, this is the way to check 
        /// If all frames have been sent for the file.
        /// </summary>
        /// <returns></returns>
        public string[] GetSuccessfullySentSOPInstanceUIDs()
        {
            return null;
        }

        /// <summary>
        /// Attempts to delete file. In case of file locking, no error will be thrown.
        /// </summary>
        /// <param name="FilePath"></param>
        private static void CleanUp(string FilePath)
        {
            try
            {
                if (!String.IsNullOrEmpty(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch
            {
                // Deliberately empty
            }
        }

    }
}
