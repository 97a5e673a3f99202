// Stand-in for the GAF movie clip's sequences and loading: the stand-in's asset keeps no sequences, so each sequence is the whole clip.
namespace GAF.Core
{
    public partial class GAFMovieClip
    {
        // True once the clip has its animation asset.
        public bool isLoaded
        {
            get { return asset != null; }
        }

        // Goes to the sequence's first frame, stopped.
        public void setSequence(string sequenceName)
        {
            gotoAndStop(0);
        }
    }
}
