namespace Engine
{
    // base of the objects a corpus holds
    public class CorpusObject
    {
    }

    public class Corpus
    {
        /// <summary>
        /// Always returns a new empty object; the name is ignored.
        /// </summary>
        public CorpusObject get(string name)
        {
            return new CorpusObject();

        } // get

    } // Corpus
}
