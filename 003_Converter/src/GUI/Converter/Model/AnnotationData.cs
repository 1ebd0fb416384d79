/*
 * Holds one annotation's id, name, coordinate array and its type from the slide converter
 * interface.
 */
using SlideConverterManagedInterface;

namespace Converter
{
    public class AnnotationData
    {
        public string annotationid { get; set; }
        public string annotationname { get; set; }
        public long[] annotationcoords { get; set; }
        public AnnotationType type { get; set; }
    }
}
