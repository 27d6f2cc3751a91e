/*
 * Applies Deduplicate or Reduplicate to the command list of every page of a troop, and extends
 * both operations to whole bound arrays of troops.
 */
namespace Melbetro.RpgMaker
{
    public static class Exts_Troop
    {
        #region Statics                                                        //

        public static void Deduplicate(this Troop troop)
        {
            // Page entries themselves are not checked for null here; only the array-level methods
            // skip null troops.
            foreach (var page in troop.pages)
                page.list.Deduplicate();
        }

        public static void Reduplicate(this Troop troop)
        {
            foreach (var page in troop.pages)
                page.list.Reduplicate();
        }

        /// <summary>
        /// Null troop slots are skipped, so sparse troop arrays can be processed.
        /// </summary>
        public static void Deduplicate(this RubyArrayBinder<Troop> troops)
        {
            foreach (var troop in troops)
                if (troop != null)
                    troop.Deduplicate();
        }

        public static void Reduplicate(this RubyArrayBinder<Troop> troops)
        {
            foreach (var troop in troops)
                if (troop != null)
                    troop.Reduplicate();
        }

        #endregion                                                             //
    }
}
