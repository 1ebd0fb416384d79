/*
 * Turns a spreadsheet stream or byte array into a TMAProject. LoadSpreadSheet opens the data with
 * GemBox for the requested format. ImportSpreadSheet then drives SampleReader and SampleSerializer
 * over the Lookup sheet to collect cores keyed by integer ID. The cores are grouped twice: by
 * donor ID into donor blocks and by block ID into recipient blocks, and LayoutReader fills each
 * recipient block's core and donor layouts from their own sheets. Donor blocks then gain medical
 * infos from the cores' dynamic attributes, and recipient blocks gain sectors and converted cores
 * with normalised color and height strings.
 */
using GemBox.Spreadsheet;
using GemBox.Spreadsheet.Charts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using TMA.Provider.Project.Import.Model;
using TMA.Provider.Project.Import.SpreadSheet;
using TMA.Provider.Project.Import.SpreadSheet.Model;

namespace TMA.Provider.Project.Import
{
    public class ProjectImporter
    {
        /// <summary>
        /// Formats offered to callers, built once by the static constructor; it lists xls, xlsx and
        /// ods, while LoadSpreadSheet also accepts CSV.
        /// </summary>
        public static SourceFormats SourceFormats
        {
            get;
            private set;
        }

        const string ColorPrefix = "#";

        const string CoreHeightDimension = " mm";

        static ProjectImporter()
        {
            SourceFormats = new SourceFormats();
            SourceFormats.Formats.Add(
                new Model.SourceFormat(Model.Format.EXCEL_XLS, "xls", "Microsoft Excel Files (*.xls)"));
            SourceFormats.Formats.Add(
                new Model.SourceFormat(Model.Format.EXCEL_XLSX, "xlsx", "Microsoft 2007-20XX Excel Files (*.xlsx)"));
            SourceFormats.Formats.Add(
                new Model.SourceFormat(Model.Format.LIBRE_CALCULATOR, "ods", "Open document format (*.ods)"));
        }

        public Model.TMAProject Import(byte[] sourceBytes, Model.Format sourceFormat)
        {
            if (sourceBytes == null)
            {
                throw new ArgumentNullException(nameof(sourceBytes));
            }

            var memStream = new MemoryStream(sourceBytes);
            return Import(memStream, sourceFormat);
        }

        public Model.TMAProject Import(Stream inputStream, Model.Format sourceFormat)
        {
            // Loading runs before importing, and an exception from either step propagates, so no
            // partly built project is returned.
            var tmaProject = new Model.TMAProject("1.0");
            var spreadsheet = LoadSpreadSheet(inputStream, sourceFormat);
            ImportSpreadSheet(tmaProject, spreadsheet, sourceFormat);
            return tmaProject;
          }

        public ExcelFile LoadSpreadSheet(Stream stream, Model.Format fileFormat)
        {
            SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");
          
            ExcelFile file = new ExcelFile();
            switch (fileFormat)
            {
                case Model.Format.EXCEL_XLS:
                    file = ExcelFile.Load(stream, LoadOptions.XlsDefault);
                    break;
                case Model.Format.EXCEL_XLSX:
                    file = ExcelFile.Load(stream, LoadOptions.XlsxDefault);
                    break;
                case Model.Format.LIBRE_CALCULATOR:
                    file = ExcelFile.Load(stream, LoadOptions.OdsDefault);
                    break;
                case Model.Format.CSV:
                    file = ExcelFile.Load(stream, LoadOptions.CsvDefault);
                    break;
                default:
                    // Any other enum value ends here, and the message is the enum's name.
                    throw new NotSupportedFileFormatException(Enum.GetName(typeof(Model.Format), fileFormat));
            }
            return file;
        }

        public void ImportSpreadSheet(
                                      Model.TMAProject project,
                                      ExcelFile spreadsheet,
                                      Model.Format fileFormat)
        {
            var sampleReader = new SampleReader(spreadsheet);
            var sampleSerializer = new SampleSerializer();
            var samples = new Dictionary<int, SpreadSheet.Model.Core>();
            // Each DeSerialize call consumes one Lookup row and advances the reader; the loop
            // stops at the first row whose cells are all null.
            while (!sampleReader.AtEnd)
            {
                sampleSerializer.DeSerialize(sampleReader, samples);
            }

            var donorblocks = new Dictionary<string, SpreadSheet.Model.DonorBlock>();
            var tmablocks = new Dictionary<string, TMABlock>();

            foreach (var sample in samples.Values)
            {
                // Cores without a donor ID join no donor block, but they still join their
                // recipient block below.
                if (!string.IsNullOrEmpty(sample.DonorId))
                {
                    if (!donorblocks.ContainsKey(sample.DonorId.ToString()))
                    {
                        var donor = new SpreadSheet.Model.DonorBlock
                        {
                            Id = sample.DonorId.ToString(),
                            Name = sample.DonorName
                        };
                        donorblocks.Add(donor.Id, donor);
                    }
                    donorblocks[sample.DonorId.ToString()].Cores.Add(sample);
                }

                // BlockId is used as a dictionary key, so it must not be null; Dictionary throws
                // ArgumentNullException on a null key.
                if (!tmablocks.ContainsKey(sample.BlockId))
                {
                    var tmablock = new TMABlock
                    {
                        Id = sample.BlockId,
                        Name = sample.BlockName,
                    };
                    tmablocks.Add(tmablock.Id, tmablock);
                }
                tmablocks[sample.BlockId].Cores.Add(sample);
            }

            // Layouts must be filled before the recipient loop below, which reads
            // CoreLayout.Width, Height and sectors; each block gets a fresh LayoutReader.
            foreach (var tmablock in tmablocks.Values)
            {
                var tmaLayoutReader = new LayoutReader(spreadsheet);
                tmaLayoutReader.ReadLayout(tmablock.CoreLayout);
                tmaLayoutReader.ReadLayout(tmablock.DonorLayout);
            }

            foreach (var donorblock in donorblocks.Values)
            {
                var modelDonorblock = new Model.DonorBlock() { Id = donorblock.Id, Name = donorblock.Name };
                foreach (var sample in donorblock.Cores)
                {
                    foreach (var attribute in sample.DynamicAttributes)
                    {
                        // Each key appears once per donor block, and the first core visited that
                        // has the key supplies its value; for example, cores with age 50 and then
                        // 51 give one info holding 50.
                        if (!modelDonorblock.MedicalInfos.Any(info => info.Key.Equals(attribute.Key)))
                        {
                            modelDonorblock.MedicalInfos.Add(new Model.MedicalInfo(attribute.Key, attribute.Value));
                        }
                    }
                }
                project.DonorBlocks.Add(modelDonorblock);
            }

            foreach (var tmablock in tmablocks.Values)
            {
                var tmaBlockProject = new RecipientBlock() { Id = tmablock.Id };
                // A null or empty block name falls back to the block ID.
                tmaBlockProject.Name = String.IsNullOrEmpty(tmablock.Name) ? tmablock.Id : tmablock.Name;
                tmaBlockProject.Columns = tmablock.CoreLayout.Width;
                tmaBlockProject.Rows = tmablock.CoreLayout.Height;
                foreach (var sector in tmablock.CoreLayout.sectors.Values)
                {
                    // The sector ID is passed as both of the first two arguments, followed by the
                    // sector's position and size.
                    var tmaSector = new Model.Sector(

                        sector.Id,
                        sector.Id,
                        sector.Left,
                        sector.Top,
                        sector.Width,
                        sector.Height
                        );

                    tmaBlockProject.Sectors.Add(tmaSector);
                }

                foreach (var core in tmablock.Cores)
                {
                    var tmaSlide = new Model.Core
                    {
                        Id = core.Id.ToString(),
                        Name = core.AnnotationName,
                        Comment = core.AnnotationComment
                    };

                    if (!String.IsNullOrEmpty(core.AnnotationColor))
                    {
                        // GetColorHex gives ARGB as eight hex digits, and a zero alpha is made
                        // opaque by replacing the two leading zeros; for example, "00FF8000"
                        // becomes "ffFF8000" and then "#FFFF8000".
                        if (core.AnnotationColor.StartsWith("00"))
                        {
                            var colorBuilder = new StringBuilder(core.AnnotationColor);
                            colorBuilder.Replace('0', 'f', 0, 2);
                            core.AnnotationColor = colorBuilder.ToString();
                        }
                        tmaSlide.Color = ColorPrefix + core.AnnotationColor.ToUpper();
                    }

                    if (!String.IsNullOrEmpty(core.DonorCoreHeight))
                    {
                        // The last " mm" and everything after it are cut off, so "1.5 mm" gives
                        // "1.5" (index 3); a value without the suffix passes through unchanged.
                        var dimensionIndex = core.DonorCoreHeight.LastIndexOf(CoreHeightDimension);
                        tmaSlide.DonorCoreHeight = dimensionIndex >= 0
                            ? core.DonorCoreHeight.Substring(0, dimensionIndex)
                            : core.DonorCoreHeight;
                    }

                    tmaSlide.DonorBlockId = core.DonorId;
                    tmaSlide.SectorId = core.SectorName;
                    tmaSlide.Column = core.Column;
                    tmaSlide.Row = core.Row;

                    tmaBlockProject.Cores.Add(tmaSlide);
                }
                project.RecipientBlocks.Add(tmaBlockProject);
            }
        }
    }
}
