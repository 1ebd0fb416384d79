using _fenlaVik.Interfaces;
using System.Collections.Concurrent;

namespace _fenlaVik
{
  /// <summary>
  /// File name together with its abstract syntax.
  /// </summary>
  public class DcmFileNameWithAbstractSyntax(string fileName, string abstractSyntax) : IDcmFileNameWithAbstractSyntax
  {
    /// <summary>
    /// Gets or sets the file name.
    /// </summary>
    public string FileName { get; set; } = fileName;
    /// <summary>
    /// Gets or sets the abstract syntax.
    /// </summary>
    /// <value>The abstract syntax.</value>
    public string AbstractSyntax { get; set; } = abstractSyntax;
  }

  /// <summary>
  /// class DcmDataItem
  /// </summary>
  public class DcmDataItem : IDcmDataSetWithTransferSyntax
  {
    /// <summary>
    /// Gets the summary size from DataSets.
    /// </summary>
    /// <value>The size of the summ.</value>
    public long SummSize { get; }
    /// <summary>
    /// Gets or sets the transfer syntax.
    /// </summary>
    /// <value>The transfer syntax.</value>
    public string TransferSyntax { get; set; }
    /// <summary>
    /// Gets or sets the data set.
    /// </summary>
    /// <value>The data set.</value>
    public IDcmDataSet DataSet { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="DcmDataItem"/> class.
    /// </summary>
    /// <param name="dcmDataSet">The DCM data set.</param>
    /// <param name="transferSyntax">The transfer syntax.</param>
    public DcmDataItem(IDcmDataSet dcmDataSet, string transferSyntax)
    {
      DataSet = dcmDataSet;
      TransferSyntax = transferSyntax;

      SummSize = (long)dcmDataSet.AccumulatedSizeChanges;
      // whole raw pixels length for Raw BD
      if (dcmDataSet.RawPixels != null)
        SummSize += dcmDataSet.RawPixels.Length;
    }

  }



  /// <summary>
  /// Class ConcurrentQueueWithFileSize.
  /// Simple implementation of ConcurrentQueue, but with FilesSize summarion
  /// </summary>
  /// <seealso cref="_fenlaVik.DcmFileNameWithAbstractSyntax" />
  public class ConcurrentQueueWithFileSize : ConcurrentQueue<DcmFileNameWithAbstractSyntax>
  {
    long _summSize;

    /// <summary>
    /// Gets the size of the summ.
    /// </summary>
    /// <value>The size of the summ.</value>
    public long SummSize => _summSize;
    /// <summary>
    /// Resets the summ size.
    /// </summary>
    public void ResetSummSize() => Interlocked.Exchange(ref _summSize, 0L);

    /// <summary>
    /// Enqueues the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public new void Enqueue(DcmFileNameWithAbstractSyntax item)
    {
      FileInfo fileInfo = new(item.FileName);
      Interlocked.Add(ref _summSize, fileInfo.Length);
      base.Enqueue(item);
    }
  }


  /// <summary>
  /// Queue of files or datasets to send, with their summary size.
  /// </summary>
  public class SendingQueue
  {
    private ConcurrentQueueWithFileSize queueToSend { get; set; }
    private ConcurrentQueue<DcmDataItem> dcmItemsToSend { get; set; }
    private DcmFileNameWithAbstractSyntax SingleFileNameToSend { get; set; }
    public long SummSize { get; internal set; }
    public bool isFile { get; private set; }
    public TransferStatus transferStatus { get ; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="SendingQueue"/> class.
    /// </summary>
    /// <param name="what">The what.</param>
    public SendingQueue(ConcurrentQueueWithFileSize what)
    {      
      queueToSend = what;
      transferStatus = TransferStatus.toSend;
      isFile = true;
      SummSize = what.SummSize;      
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SendingQueue"/> class.
    /// </summary>
    /// <param name="what">The what.</param>
    public SendingQueue(ConcurrentQueue<DcmDataItem> what)
    {      
      dcmItemsToSend = what;
      transferStatus = TransferStatus.toSend;
      isFile = false;
      SummSize = 0;
      foreach (var item in what)
      {
        SummSize += item.SummSize;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SendingQueue"/> class.
    /// </summary>
    /// <param name="singleFileName">Name of the single file.</param>
    public SendingQueue(DcmFileNameWithAbstractSyntax singleFileName)
    {      
      SingleFileNameToSend = singleFileName;
      transferStatus = TransferStatus.toSend;
      isFile = true;
      SummSize = new FileInfo(singleFileName.FileName).Length;
    }

    /// <summary>
    /// Gets the file names from queue.
    /// </summary>
    /// <returns>List&lt;IDcmFileNameWithAbstractSyntax&gt;.</returns>
    public List<IDcmFileNameWithAbstractSyntax> GetFileNamesFromQueue()
    {
      List<IDcmFileNameWithAbstractSyntax> fileNamesWithAS = [];
      if (queueToSend == null || queueToSend.IsEmpty)
      {
        fileNamesWithAS.Add(SingleFileNameToSend);
        return fileNamesWithAS;
      }
      while (queueToSend.TryDequeue(out var item))
      {
        fileNamesWithAS.Add(item);
      }
      return fileNamesWithAS;
    }

    /// <summary>
    /// Gets the DCM data items from queue.
    /// </summary>
    public List<IDcmDataSetWithTransferSyntax> GetDcmDataItemsFromQueue()
    {
      List<IDcmDataSetWithTransferSyntax> fileNamesWithAS = [];
      while (dcmItemsToSend.TryDequeue(out var item))
      {
        fileNamesWithAS.Add(item);
      }
      return fileNamesWithAS;
    }
  }

  /// <summary>
  /// Queue of sending queues with their summary size.
  /// </summary>
  /// <seealso cref="System.Collections.Concurrent.ConcurrentQueue&lt;_fenlaVik.SendingQueue&gt;" />
  public class QueueToSendWithSize : ConcurrentQueue<SendingQueue>
  {
    long _summSize;

    /// <summary>
    /// Gets the size of the summ.
    /// </summary>
    /// <value>The size of the summ.</value>
    public long SummSize => _summSize;

    /// <summary>
    /// Resets the summ size.
    /// </summary>
    public void ResetSummSize() => Interlocked.Exchange(ref _summSize, 0L);

    public long IncrementSummSize(long value)
    {
      Interlocked.Add(ref _summSize, value);
      return _summSize;
    }
    /// <summary>
    /// Enqueues the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public new void Enqueue(SendingQueue item)
    {      
      Interlocked.Add(ref _summSize, item.SummSize);
      base.Enqueue(item);
    }
  }
}
