/*
 * Carries the chosen option id and an untyped extra-options object into a match's Update call.
 */
namespace MinoVel {
    internal class PfcMatchUpdateOptions {

        public PfcMatchUpdateOptions(int updateOption, object extraOptions) {
            this.UpdateOption = updateOption;
            this.ExtraOptions = extraOptions;
        }

        public int UpdateOption { get; set; }

        public object ExtraOptions { get; set; }

    }

}
