/*
 * Holds the identification fields shared by annotation and structured-report content as a mutable
 * value type. Each field is a property over a private backing field with an Is…Empty test and an
 * Empty… reset. Empty means null or "" for strings, 0 for InstanceNumber, default for ContentTime
 * and AnnotationCoordinateTypes.Empty for the coordinate type. Because it is a struct, copies are
 * independent, so calling an Empty… method on a copy leaves the original unchanged.
 */
using System;

namespace _fenlaVik
{
    /// <summary>
    /// Structure defining some fields that will generally contain the same information for annotations and structured reports. Used only when the <see cref="SharedIdentification"/> argument is provided the <see cref="WSIAnnotations.CreateAnnotationObjectIdentification"/> method.
    /// </summary>
    public struct ContentIdentification
    {
        /// <summary>
        /// SeriesInstanceUID is not a parameter: the constructor always clears it, and only its
        /// internal setter can change it. The coordinate-type field is set to Empty first and then
        /// overwritten with the argument.
        /// </summary>
        public ContentIdentification(string InstanceUID = default, DateTime ContentTime = default, int InstanceNumber = 0, string ContentLabel = default, string ContentDescription = default, string ContentCreatorsName = default, AnnotationCoordinateTypes AnnotationCoordinateType = AnnotationCoordinateTypes.Empty)
        {
            SeriesInstanceUID = default;
            m_AnnotationCoordinateType = AnnotationCoordinateTypes.Empty;
            this.ContentTime = ContentTime;
            this.InstanceNumber = InstanceNumber;
            this.ContentLabel = ContentLabel;
            this.ContentDescription = ContentDescription;
            this.ContentCreatorsName = ContentCreatorsName;
            this.InstanceUID = InstanceUID;
            this.AnnotationCoordinateType = AnnotationCoordinateType;
        }

        private string m_InstanceUID;

        public string InstanceUID
        {
            // A readonly getter lets the value be read on a readonly instance without the compiler
            // making a defensive copy.
            readonly get => m_InstanceUID;
            set => m_InstanceUID = value;
        }

        public bool IsInstanceUIDEmpty => string.IsNullOrEmpty(InstanceUID);

        public void EmptyInstanceUID() => InstanceUID = null;

        private DateTime m_ContentTime;

        public DateTime ContentTime
        {
            readonly get => m_ContentTime;
            // The setter is private, so outside the struct ContentTime can only be cleared through
            // EmptyContentTime, not changed.
            private set => m_ContentTime = value;
        }

        public bool IsContentTimeEmpty => ContentTime == default;

        public void EmptyContentTime() => ContentTime = default;

        private int m_InstanceNumber;

        public int InstanceNumber
        {
            readonly get => m_InstanceNumber;
            set => m_InstanceNumber = value;
        }

        /// <summary>
        /// 0 doubles as the empty marker, so an instance number of 0 cannot be told apart from an
        /// unset one.
        /// </summary>
        public bool IsInstanceNumberEmpty => InstanceNumber == 0;

        public void EmptyInstanceNumber() => InstanceNumber = 0;

        private string m_ContentLabel;

        public string ContentLabel
        {
            readonly get => m_ContentLabel;
            set => m_ContentLabel = value;
        }

        public bool IsContentLabelEmpty => string.IsNullOrEmpty(ContentLabel);

        public void EmptyContentLabel() => ContentLabel = default;

        private string m_ContentDescription;

        public string ContentDescription
        {
            readonly get => m_ContentDescription;
            set => m_ContentDescription = value;
        }

        public bool IsContentDescriptionEmpty => string.IsNullOrEmpty(ContentDescription);

        public void EmptyContentDescription() => ContentDescription = default;

        private string m_ContentCreatorsName;

        public string ContentCreatorsName
        {
            readonly get => m_ContentCreatorsName;
            set => m_ContentCreatorsName = value;
        }

        public bool IsContentCreatorsNameEmpty => string.IsNullOrEmpty(ContentCreatorsName);

        public void EmptyContentCreatorsName() => ContentCreatorsName = default;

        private AnnotationCoordinateTypes m_AnnotationCoordinateType;

        public AnnotationCoordinateTypes AnnotationCoordinateType
        {
            get => m_AnnotationCoordinateType;
            set => m_AnnotationCoordinateType = value;
        }

        public bool IsAnnotationCoordinateTypeEmpty => m_AnnotationCoordinateType == AnnotationCoordinateTypes.Empty;

        public void EmptyAnnotationCoordinateType() => m_AnnotationCoordinateType = AnnotationCoordinateTypes.Empty;

        /// <summary>
        /// Maps TwoD to "2D" and ThreeD to "3D". Empty or any other value throws
        /// InvalidOperationException, so the coordinate type must be set before this is read.
        /// </summary>
        internal string AnnotationCoordinateTypeAsString => m_AnnotationCoordinateType switch
        {
            AnnotationCoordinateTypes.TwoD => "2D",
            AnnotationCoordinateTypes.ThreeD => "3D",
            _ => throw new InvalidOperationException("Incorrect annotation coordinate type!"),
        };

        private string m_SeriesInstanceUID;

        public string SeriesInstanceUID
        {
            readonly get => m_SeriesInstanceUID;
            internal set => m_SeriesInstanceUID = value;
        }
    }

}
