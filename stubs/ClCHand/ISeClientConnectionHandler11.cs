// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The eleventh interface of the client: archived slides.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler11 : ISeClientConnectionHandler8
    {
        /// <summary>
        /// Brings back the archived slide with the hash code: its id and the slides to write and to read.
        /// The id stays empty when no archived slide has the hash code.
        /// </summary>
        void CreateUnarchivedSlide(string bstrHashCode, int lParam1, int lParam2, long llSlideSize,
            ref string pbstrSlideID, ref object pvOutputSlide, ref object pvRemnantSlide);

        /// <summary>
        /// Deletes a slide.
        /// </summary>
        void DeleteSlide2(string bstrSlideID, bool bParam1, bool bParam2);
    }
}
