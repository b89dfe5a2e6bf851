/*
 * Gives the compiled loader its iOS Facebook instance, fetched through the component factory.
 */
namespace Facebook
{
    using UnityEngine;
    using FB;

    public class IOSFacebookLoader : CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get { return FBComponentFactory.GetComponent<IOSFacebook>(); }
        }
    }
}
