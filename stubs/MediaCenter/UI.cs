// Stand-in for Media Center's UI library (Microsoft.MediaCenter.UI): the members the add-in calls,
// each doing the plain thing. Nothing is drawn; deferred work runs at once on the calling thread.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.MediaCenter.UI
{
    public delegate void DeferredHandler(object args);

    public class ModelItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // Nothing disposes a model item here.
        public bool IsDisposed
        {
            get { return false; }
        }

        protected void FirePropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }

    public class ArrayListDataSet : ModelItem, IEnumerable
    {
        List<object> items = new List<object>();

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        public void Add(object item)
        {
            items.Add(item);
        }

        public void Insert(int index, object item)
        {
            items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class VirtualList : ArrayListDataSet
    {
    }

    public class Image
    {
        string source;

        public Image(string source)
        {
            this.source = source;
        }
    }

    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class FocusArea
    {
    }

    public class Timer
    {
    }

    public static class Application
    {
        /// <summary>
        /// In Media Center this returns at once, runs worker on a background thread and done later
        /// on the UI thread; here it returns only after both ran, so their exceptions reach the
        /// caller.
        /// </summary>
        public static void DeferredInvokeOnWorkerThread(DeferredHandler worker, DeferredHandler done, object args)
        {
            worker(args);
            done(args);
        }

        public static void DeferredInvoke(DeferredHandler handler, object args)
        {
            handler(args);
        }
    }
}
