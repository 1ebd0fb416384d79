using _fenlaVik.CTDicom;
using _fenlaVik.CTDicom.DICOMModules;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Xml;

namespace _fenlaVik
{
  /// <summary>
  /// The type CTDicomWriter.
  /// </summary>
  public class DicomCTWriter
  {
    /// <summary>
    /// Gets the target.
    /// </summary>
    /// <value>The target.</value>
    private ITarget m_target { get; set; }

    /// <summary>
    /// The m slice direction
    /// </summary>
    public enum DIRECTION
    {
      X = 0,
      Y = 1,
      Z = 2
    }

    /// <summary>
    /// Gets or sets the slice direction.
    /// </summary>
    /// <value>The slice direction.</value>
    private DIRECTION eSliceDirection { get; set; }

    /// <summary>
    /// The total number of frames to write.
    /// </summary>
    uint totalFrameNumber;
    /// <summary>
    /// The dicom writer that does frames writting itself.
    /// </summary>
    DicomCTFrameWriter dicomWriter;
    /// <summary>
    /// Dataset of dicom items
    /// </summary>
    IDcmDataSet dicomItems;
    /// <summary>
    /// Gets a value indicating whether this instance is binning.
    /// </summary>
    /// <value><c>true</c> if this instance is binning; otherwise, <c>false</c>.
    /// True if using images with double pixel spacing</value>
    public static bool IsBinning { get; private set; }
    /// <summary>
    /// Gets a value indicating whether this instance is anonymize.
    /// </summary>
    /// <value><c>true</c> if this instance is anonymize; otherwise, <c>false</c>.</value>
    public static bool IsAnonymize { get; private set; }
    /// <summary>
    /// The width of the image frame.
    /// </summary>
    private long m_lWidthFrame;
    /// <summary>
    /// The height of the image frame.
    /// </summary>
    private long m_lHeightFrame;
    /// <summary>
    /// The number of frames in total.
    /// </summary>
    private long m_lNumberOfFrames;
    /// <summary>
    /// The current number of frames(for the concatenation instnces )
    /// </summary>
    uint currentNumberOfFrames;
    /// <summary>
    /// Gets or sets the dicom modules that will be used in generating the file.
    /// </summary>
    /// <value>The dicom modules.</value>
    private List<IDicomModule> dicomModules { get; set; } = [];
    /// <summary>
    /// Gets or sets the patient module.
    /// </summary>
    /// <value>The patient module.</value>
    private PatientModule patientModule { get; set; } = new PatientModule();
    /// <summary>
    /// Gets or sets the study module.
    /// </summary>
    /// <value>The study module.</value>
    private StudyModule studyModule { get; set; } = new StudyModule();
    /// <summary>
    /// Gets or sets the series module.
    /// </summary>
    /// <value>The series module.</value>
    private SeriesModule seriesModule { get; set; } = new SeriesModule();
    /// <summary>
    /// Gets or sets the frame of reference module.
    /// </summary>
    /// <value>The frame of reference module.</value>
    private FrameOfReferenceModule frameOfReferenceModule { get; set; } = new FrameOfReferenceModule();
    /// <summary>
    /// Gets or sets the enhanced general equipment module.
    /// </summary>
    /// <value>The enhanced general equipment module.</value>
    private EnhancedGeneralEquipmentModule enhancedGeneralEquipmentModule { get; set; } = new EnhancedGeneralEquipmentModule();
    /// <summary>
    /// Gets or sets the SOP common module.
    /// </summary>
    /// <value>The SOP common module.</value>
    private SOPCommonModule sopCommonModule { get; set; } = new SOPCommonModule();
    /// <summary>
    /// Gets or sets the enhanced CT image module.
    /// </summary>
    /// <value>The enhanced CT image module.</value>
    private EnhancedCTImageModule enhancedCTImageModule { get; set; } = new EnhancedCTImageModule();
    /// <summary>
    /// Gets or sets the multi frame dimension module.
    /// </summary>
    /// <value>The multi frame dimension module.</value>
    private MultiFrameDimensionModule multiFrameDimensionModule { get; set; } = new MultiFrameDimensionModule();
    /// <summary>
    /// Gets or sets the multi frame funtional groups module.
    /// </summary>
    /// <value>The multi frame funtional groups module.</value>
    private MultiFrameFunctionalGroupsModule multiFrameFuntionalGroupsModule { get; set; } = new MultiFrameFunctionalGroupsModule();
    /// <summary>
    /// Gets or sets the acquisition context module.
    /// </summary>
    /// <value>The acquisition context module.</value>
    private AcquisitionContextModule acquisitionContextModule { get; set; } = new AcquisitionContextModule();
    int concatenationInstancesNumberCounter = 1;
    long concatenationInstancesNumber = 1;
    uint concatenationFrameOffsetNumber;
    WSITransferSyntaxes transferSyntax;


    /// <summary>
    /// Initializes a new instance of the <see cref="DicomCTWriter"/> class.
    /// The output of the compressor will be written into the Dataset, and when all frames are written,
    /// we will write the Dataset out.
    /// </summary>
    /// <param name="Target"></param>
    /// <param name="strXMLData">The XML Textual configuration block.</param>
    /// <param name="isBinning">if set to <c>true</c> [is binning].</param>
    /// <param name="lWidthFrame">The width of the image frame.</param>
    /// <param name="lHeightFrame">The height of the image frame.</param>
    /// <param name="lMaxFrameCountPerInstance">The max frame count per instance.</param>
    /// <param name="lVolumeSlicingDirection">The volume slicing direction. 0 - X , 1 - Y   2 - Z</param>
    /// <param name="lOutputCompressionType">Type of the output compression.
    /// 3 = LossyJpeg2k
    /// 5 = Jpeg2k (lossy when a compression factor is given)
    /// 6 = LosslessJpeg2k</param>
    /// <param name="lOutputCompressionFactor">The output compression factor.</param>
    /// <param name="isAnonymize">if set to <c>true</c> [is anonymize].</param>
    public DicomCTWriter(ITarget Target, string strXMLData, bool isBinning, 
                         long lWidthFrame, long lHeightFrame, long lMaxFrameCountPerInstance, 
                         long lVolumeSlicingDirection, long lOutputCompressionType, 
                         long lOutputCompressionFactor, bool isAnonymize )
    {
      m_target = Target;
      System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
      System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;

      switch (lVolumeSlicingDirection)
      {
        case 0: 
          eSliceDirection = DIRECTION.X;
          break;
        case 1: 
          eSliceDirection = DIRECTION.Y;
          break;
        case 2: 
          eSliceDirection = DIRECTION.Z; 
          break;
      }

      bool isLossy = false; // for correct estimating

      switch (lOutputCompressionType)
      {
        case 3:
          isLossy = true;
          transferSyntax = WSITransferSyntaxes.ExplicitVRLittleEndian_LossyJPEG2000;
          dicomItems = __WrapperFactory.Instance.NewDcmDataSet(WSITransferSyntaxes.ExplicitVRLittleEndian_LossyJPEG2000);
          enhancedCTImageModule.LossyImageCompression = true;
          enhancedCTImageModule.LossyImageCompressionRatio = lOutputCompressionFactor;
          break;
        case 5:
          isLossy = true;
          transferSyntax = WSITransferSyntaxes.ExplicitVRLittleEndian_JPEG2000;
          dicomItems = __WrapperFactory.Instance.NewDcmDataSet(WSITransferSyntaxes.ExplicitVRLittleEndian_JPEG2000);
          if (lOutputCompressionFactor == 0)
            enhancedCTImageModule.LossyImageCompression = false;
          else
          {
            enhancedCTImageModule.LossyImageCompression = true;
            enhancedCTImageModule.LossyImageCompressionRatio = lOutputCompressionFactor;
          }
          break;
        case 6:
          transferSyntax = WSITransferSyntaxes.ExplicitVRLittleEndian_LosslessJPEG2000;
          dicomItems = __WrapperFactory.Instance.NewDcmDataSet(WSITransferSyntaxes.ExplicitVRLittleEndian_LosslessJPEG2000);
          enhancedCTImageModule.LossyImageCompression = false;
          break;

      }

      IsAnonymize = isAnonymize;

      IsBinning = isBinning;
      CTDicom.Configuration.isBin2 = isBinning;
      m_lWidthFrame = lWidthFrame;
      m_lHeightFrame = lHeightFrame;

      // setting up dicomModules sent to DicomCTFrameWriter for preparing of dicom dataset
      dicomModules.Clear();
      dicomModules.Add(patientModule);
      dicomModules.Add(studyModule);
      dicomModules.Add(seriesModule);
      dicomModules.Add(frameOfReferenceModule);
      dicomModules.Add(enhancedGeneralEquipmentModule);
      dicomModules.Add(sopCommonModule);
      dicomModules.Add(enhancedCTImageModule);
      dicomModules.Add(multiFrameDimensionModule);
      dicomModules.Add(multiFrameFuntionalGroupsModule);
      dicomModules.Add(acquisitionContextModule);

      try
      {
        ConfigureCTParameters(strXMLData);
      }
      catch (Exception e)
      {
        throw e;
      }

      // calculate offsets for concatenation instances                                                                     
      currentNumberOfFrames = totalFrameNumber;
      uint concatenationFrameOffsetNumber = 0;
      if (lMaxFrameCountPerInstance > 0)
      {
        concatenationInstancesNumber = totalFrameNumber % lMaxFrameCountPerInstance == 0
        ? totalFrameNumber / lMaxFrameCountPerInstance
        : totalFrameNumber / lMaxFrameCountPerInstance + 1;
        currentNumberOfFrames = (uint)Math.Min(lMaxFrameCountPerInstance, totalFrameNumber);
      }

      // STANDART LIMIT - 3.5G RAW SIZE per Instance
      int rows = enhancedCTImageModule.Rows;
      int columns = enhancedCTImageModule.Columns;
      int frames = multiFrameFuntionalGroupsModule.NumberOfFrames;
      if (isLossy)
      {
        var result = DicomEstimator.Estimate(columns, rows, 2, frames, (int)lOutputCompressionFactor);
        lMaxFrameCountPerInstance = result.MaxFramesPerInstance;
        if (result.Concatenations > concatenationInstancesNumber)
        {
          concatenationInstancesNumber = totalFrameNumber % lMaxFrameCountPerInstance == 0
          ? totalFrameNumber / lMaxFrameCountPerInstance
          : totalFrameNumber / lMaxFrameCountPerInstance + 1;
          currentNumberOfFrames = (uint)lMaxFrameCountPerInstance;
        }
      }
      else if ((ulong)rows * (ulong)columns * (ulong)frames * 2ul > 3500000000UL)
      {
        ulong bytesPerFrame = (ulong)columns * (ulong)rows * 2ul;
        ulong bytesPerInstanceCap = 3500000000UL;
        ulong framesPerInstanceCapByBytes = bytesPerFrame == 0 ? 0 : bytesPerInstanceCap / bytesPerFrame;
        long loss = framesPerInstanceCapByBytes > long.MaxValue ? long.MaxValue : (long)framesPerInstanceCapByBytes;

        if (loss < lMaxFrameCountPerInstance || lMaxFrameCountPerInstance == 0)
        {
          concatenationInstancesNumber = totalFrameNumber % loss == 0
               ? totalFrameNumber / loss
               : totalFrameNumber / loss + 1;
          currentNumberOfFrames = (uint)loss;
        }

      }




      // concatenation fields 
      multiFrameFuntionalGroupsModule.concatenationInstancesNumber = (UInt16)this.concatenationInstancesNumber;
      multiFrameFuntionalGroupsModule.CTImageFrameTypeSequence.EnhancedCTImageModule = enhancedCTImageModule;
      multiFrameFuntionalGroupsModule.NumberOfFrames = (int)currentNumberOfFrames;
      multiFrameFuntionalGroupsModule.ConcatenationFrameOffsetNumber = concatenationFrameOffsetNumber;
      multiFrameFuntionalGroupsModule.InConcatenationNumber = (UInt16)1;

      multiFrameFuntionalGroupsModule.CTReconstructionSequence.cTAcquisitionTypeSequence = multiFrameFuntionalGroupsModule.CTAcquisitionTypeSequence;
      // modules preparing
      try
      {
        ModulePreparation();
      }
      catch (Exception e)
      {
        throw e;
      }

      try
      {
        foreach (var module in this.dicomModules)
          module?.SetModule(dicomItems);
      }
      catch (Exception e)
      {
        throw e;
      }
    }


    private readonly Dictionary<long, byte[]> _frames = new();
    private readonly object _dictLock = new();
    private readonly SemaphoreSlim _semaphore = new(200, 200);



    /// <summary>
    /// Adds the frame.
    /// </summary>
    /// <param name="frameNumber">The frame number.</param>
    /// <param name="data">The data.</param>
    public void AddFrame(long frameNumber, byte[] data)
    {
      _semaphore.Wait();
      lock (_dictLock)
      {
        _frames[frameNumber] = data;
      }
      
      
    }

    /// <summary>
    /// Gets the frame.
    /// </summary>
    /// <param name="frameNumber">The frame number.</param>
    /// <returns>ByteStream.</returns>
    public ByteStream GetFrame(int frameNumber)
    {
      frameNumber += (int)concatenationFrameOffsetNumber;
      int timeout = 120_000;
      int interval = 100;

      for (int elapsed = 0; elapsed < timeout; elapsed += interval)
      {
        byte[]? b = null;
        lock (_dictLock)
        {
          if (_frames.TryGetValue(frameNumber, out b))
          {
            _frames.Remove(frameNumber);
            _semaphore.Release();
            if (frameNumber == m_lNumberOfFrames)
            {
              GC.Collect();
            }
            return new ByteStream(b);
          }
        }
        Thread.Sleep(interval);
      }

      return null;

    }

    private readonly object _lock = new();
    private bool isWriting = false;

    /// <summary>
    /// Writes the frame.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="size">The size.</param>
    /// <param name="path">The path.</param>
    /// <param name="frameNumber">The frame number.</param>
    public void WriteFrame(nint buffer, int size, string path, long frameNumber)
    {           
      frameNumber++;           
      byte[] values = new byte[size];
      System.Runtime.InteropServices.Marshal.Copy(buffer, values, 0, size);
      AddFrame(frameNumber, values);

      lock (_lock)
      {
        if (!isWriting)
        {
          isWriting = true;

          Task.Run(() => WriteCompleteFile());
        }
      }


    }


    /// <summary>
    /// Writes the complete file.
    /// </summary>
    public void WriteCompleteFile()
    {
      for (int i = 0; i < concatenationInstancesNumber; i++)
      {
        try
        {
          multiFrameFuntionalGroupsModule.concatenationInstancesNumber = (UInt16)this.concatenationInstancesNumberCounter;
          multiFrameFuntionalGroupsModule.CTImageFrameTypeSequence.EnhancedCTImageModule = enhancedCTImageModule;
          multiFrameFuntionalGroupsModule.NumberOfFrames = (int)currentNumberOfFrames;
          multiFrameFuntionalGroupsModule.ConcatenationFrameOffsetNumber = concatenationFrameOffsetNumber;
          multiFrameFuntionalGroupsModule.InConcatenationNumber = (UInt16)concatenationInstancesNumberCounter;

          multiFrameFuntionalGroupsModule.CTReconstructionSequence.cTAcquisitionTypeSequence = multiFrameFuntionalGroupsModule.CTAcquisitionTypeSequence;

          ModulePreparation();

          var DcmitemClone = __WrapperFactory.Instance.NewDcmDataSet();                  

          DcmitemClone = (IDcmDataSet)dicomItems.Clone(true); // right copy of modules for each concatenation instance image
            

          var dicomWriter = new DicomCTFrameWriter(m_target, DcmitemClone)
          {
            target = m_target,
            NumberOfFrames = (int)currentNumberOfFrames,
            ConcatenationFrameOffsetNumber = concatenationFrameOffsetNumber,
            InConcatenationNumber = (UInt16)concatenationInstancesNumberCounter
          };


          dicomWriter.Prepare();


          dicomWriter.Image.SetPixelData(CTDicom.TypeHelper.WSIUsableTransferSyntaxesTable[transferSyntax], GetFrame);
          // request to write all frames
          dicomWriter.Image.Set<int>(Keyword.NumberOfFrames, (int)currentNumberOfFrames);


          dicomWriter.target.Write(dicomWriter.Image, 1, CTDicom.TypeHelper.WSIUsableTransferSyntaxesTable[transferSyntax], "", concatenationInstancesNumberCounter, "",
            -1, "", false);
          concatenationFrameOffsetNumber += currentNumberOfFrames;
          concatenationInstancesNumberCounter += 1;

          // update current number of frames if it is last instance 
          if (concatenationFrameOffsetNumber + currentNumberOfFrames > m_lNumberOfFrames)
            currentNumberOfFrames = (uint)m_lNumberOfFrames - concatenationFrameOffsetNumber;
        }
        catch (Exception)
        {
          throw;
        }
      }


    }



    /// <summary>
    /// Prepares all modules
    /// </summary>
    private void ModulePreparation()
    {
      foreach (var module in this.dicomModules)
        module?.PrepareModule();

    }

    /// <summary>
    /// Configures the CT parameters.
    /// </summary>
    /// <param name="xmlData">The XML data.</param>
    /// <exception cref="System.Xml.XmlException">Xml not parsed. Configuration is wrong</exception>
    private void ConfigureCTParameters(string xmlData)
    {
      XmlDocument configurationXML = new XmlDocument();
      configurationXML.LoadXml(xmlData);

      // setting up frame's size
      enhancedCTImageModule.Columns = (UInt16)m_lWidthFrame;
      enhancedCTImageModule.Rows = (UInt16)m_lHeightFrame;


      // image size
      switch (eSliceDirection)
      {
        case DIRECTION.X:
          uint imageX = Convert.ToUInt16(CTDicom.Configuration.GetSingleConfigChildItemByTagName(configurationXML, "Size", "X"));
          m_lNumberOfFrames = IsBinning ? (imageX + 1) / 2 : imageX;
          multiFrameFuntionalGroupsModule.NumberOfFrames = (int)m_lNumberOfFrames;
          totalFrameNumber = (uint)m_lNumberOfFrames;
          break;

        case DIRECTION.Y:
          uint imageY = Convert.ToUInt16(CTDicom.Configuration.GetSingleConfigChildItemByTagName(configurationXML, "Size", "Y"));
          m_lNumberOfFrames = IsBinning ? (imageY + 1) / 2 : imageY;
          multiFrameFuntionalGroupsModule.NumberOfFrames = (int)m_lNumberOfFrames;
          totalFrameNumber = (uint)m_lNumberOfFrames;
          break;

        case DIRECTION.Z:
          uint imageZ = Convert.ToUInt16(CTDicom.Configuration.GetSingleConfigChildItemByTagName(configurationXML, "Size", "Z"));
          m_lNumberOfFrames = IsBinning ? (imageZ + 1) / 2 : imageZ;
          multiFrameFuntionalGroupsModule.NumberOfFrames = (int)m_lNumberOfFrames;
          totalFrameNumber = (uint)m_lNumberOfFrames;
          break;
      }


      // main configuration process

      foreach (var module in this.dicomModules)
        module?.ConfigureModule(configurationXML);

      DicomCTFrameWriter.ConfigureModule(configurationXML, multiFrameFuntionalGroupsModule.PixelMeasuresSequence.SpacingZ *
                                                           multiFrameFuntionalGroupsModule.NumberOfFrames / 2.0);

    }
  }
}
