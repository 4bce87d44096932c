/*
 * Wraps a raw native NewLogin pointer so managed code can hand it to Module1.alze on each
 * UpdateLoop call.
 */
namespace Wellavio
{

    internal class MWNewLogin
    {
        unsafe NewLogin* nl_;

        public unsafe MWNewLogin(NewLogin* nl)
        {
            nl_ = nl;
        }

        public unsafe void UpdateLoop()
        {
            Module1.alze(nl_);
        }
    }
}
