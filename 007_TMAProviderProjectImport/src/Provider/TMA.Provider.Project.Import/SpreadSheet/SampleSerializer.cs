/*
 * Maps cores to and from row-based documents. Serialize writes four fields of a core through an
 * IDocumentWriter, between BeginElement and EndElement. DeSerialize reads one Lookup row through
 * SampleReader into a new Core and rejects non-numeric or repeated sample IDs. It then fills the
 * schema fields, gathers every other column as dynamic attributes and finally advances the reader.
 */
using GemBox.Spreadsheet;
using System.Collections.Generic;
using System;
using TMA.Provider.Project.Import.SpreadSheet.Model;

namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class SampleSerializer
    {
        public void Serialize(IDocumentWriter<Model.Core> documentWriter, Model.Core sample)
        {
            // BeginElement must come first, because it prepares the writer's sheet before any
            // WriteAttribute.
            documentWriter.BeginElement();

            // Only the ID, block name, donor ID and sector name are written; DeSerialize reads
            // more fields than this writes.
            documentWriter.WriteAttribute(sample.Id.ToString(), Model.SampleSchema.SampleId);
            documentWriter.WriteAttribute(sample.BlockName, Model.SampleSchema.BlockName);
            documentWriter.WriteAttribute(sample.DonorId.ToString(), Model.SampleSchema.DonorId);
            documentWriter.WriteAttribute(sample.SectorName, Model.SampleSchema.SectorName);

            documentWriter.EndElement();
        }

        internal void DeSerialize(SampleReader sampleReader, Dictionary<int, Model.Core> samples)
        {
            // Initializes the reader on first use; SampleReader's constructor has already done
            // this.
            sampleReader.BeginReadElement();

            var sampleId = sampleReader.ReadAttribute(Model.SampleSchema.SampleId);
            int sampleIdValue;
            // A null or non-integer ID fails TryParse and throws, so "12" passes while "A12" or a
            // missing value does not.
            if(!int.TryParse(sampleId, out sampleIdValue))
            {
                throw new SpreadSheetValidationException
                    (String.Format("Cannot read Unique TMA sample ID: {0} as valid number!", sampleId));
            }

            // Sample IDs must be unique across the sheet, and a second row with the same ID
            // throws.
            if (samples.ContainsKey(sampleIdValue))
            {
                throw new SpreadSheetValidationException(String.Format(
                    "There is already a sample with Unique TMA sample ID {0} in the lookup table", sampleId
                ));
            }

            // The core is added before its fields are read; the dictionary holds the reference, so
            // the assignments below appear in it.
            var item = new Model.Core();
            samples.Add(sampleIdValue, item);

            item.Id = sampleIdValue;

            // Each ReadAttribute reads the same current row, and a missing required header or
            // value throws here.
            item.DonorId = sampleReader.ReadAttribute(Model.SampleSchema.DonorId);
            item.BlockId = sampleReader.ReadAttribute(Model.SampleSchema.BlockId);
            item.BlockName = sampleReader.ReadAttribute(Model.SampleSchema.BlockName);
            item.SectorName = sampleReader.ReadAttribute(Model.SampleSchema.SectorName);

            item.DonorBlockImage = sampleReader.ReadAttribute(Model.SampleSchema.DonorImageLink);
            item.OverlaySlide = sampleReader.ReadAttribute(Model.SampleSchema.OverlaySlide);
            item.SpotSlide = sampleReader.ReadAttribute(Model.SampleSchema.SpotSlide);
            item.DonorCoreHeight = sampleReader.ReadAttribute(Model.SampleSchema.DonorCoreHeight);

            item.AnnotationName = sampleReader.ReadAttribute(Model.SampleSchema.AnnotationName);
            item.AnnotationColor = sampleReader.ReadAttribute(Model.SampleSchema.AnnotationColor);
            item.AnnotationComment = sampleReader.ReadAttribute(Model.SampleSchema.AnnotationComment);

            // Keys are normalised as ReadAttribute normalises them, so every column read above is
            // kept out of the dynamic attributes.
            var staticAttributeMap = new Dictionary<string, CoreAttribute>
            {
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.SampleId.Key.Trim().ToLower(),Model.SampleSchema.SampleId},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.BlockId.Key.Trim().ToLower(),Model.SampleSchema.BlockId},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.BlockName.Key.Trim().ToLower(),Model.SampleSchema.BlockName},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.DonorId.Key.Trim().ToLower(),Model.SampleSchema.DonorId},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.DonorImageLink.Key.Trim().ToLower(),Model.SampleSchema.DonorImageLink},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.OverlaySlide.Key.Trim().ToLower(),Model.SampleSchema.OverlaySlide},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.SpotSlide.Key.Trim().ToLower(),Model.SampleSchema.SpotSlide},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.DonorCoreHeight.Key.Trim().ToLower(),Model.SampleSchema.DonorCoreHeight},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.AnnotationName.Key.Trim().ToLower(),Model.SampleSchema.AnnotationName},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.AnnotationColor.Key.Trim().ToLower(),Model.SampleSchema.AnnotationColor},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.AnnotationComment.Key.Trim().ToLower(),Model.SampleSchema.AnnotationComment},
                {TMA.Provider.Project.Import.SpreadSheet.Model.SampleSchema.SectorName.Key.Trim().ToLower(),Model.SampleSchema.SectorName},
            };
            // This must come before EndReadElement so that the dynamic values come from the same
            // row.
            sampleReader.CollectDynamicAttributes(item.DynamicAttributes, staticAttributeMap);

            // Without this step the next call would read the same row again and fail as a
            // duplicate ID.
            sampleReader.EndReadElement();
        }
    }
}
