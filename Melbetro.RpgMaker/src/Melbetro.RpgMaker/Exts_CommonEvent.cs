/*
 * Runs Reduplicate or Deduplicate over the command list of each common event in a bound array,
 * skipping null slots. How the lists change is left to their own methods.
 */
namespace Melbetro.RpgMaker
{
    public static class Exts_CommonEvent
    {
        #region Statics                                                        //

        public static void Reduplicate(this RubyArrayBinder<CommonEvent> commonEvents)
        {
            foreach (var commonEvent in commonEvents)
                if (commonEvent != null)
                    commonEvent.list.Reduplicate();
        }

        public static void Deduplicate(this RubyArrayBinder<CommonEvent> commonEvents)
        {
            foreach (var commonEvent in commonEvents)
                if (commonEvent != null)
                    commonEvent.list.Deduplicate();
        }

        #endregion                                                             //
    }
}
