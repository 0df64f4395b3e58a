/*
 * A popup entry that runs an action, with a title, a normal and a hover image, and a Function
 * delegate that Invoke calls. Function must be assigned before Invoke, or the call throws
 * NullReferenceException.
 */
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class PopCommand : PopItem
    {
        public delegate void func();
        string title;
        Image image;
        Image himage;
        public func Function;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }
        public Image ImageHover
        {
            get { return himage; }
            set { himage = value; }
        }
        public virtual void Invoke()
        {
            Function.Invoke();
        }
    }
}
