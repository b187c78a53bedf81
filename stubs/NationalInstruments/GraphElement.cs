// Stand-in for the outside graph control library: the common base of the parts a graph holds
// (axes, plots, cursors) and the collections the graph keeps them in.
using System.Collections.ObjectModel;
using NationalInstruments.UI.WindowsForms;

namespace NationalInstruments.UI
{
    public abstract class GraphElement
    {
        readonly GraphElement parent;
        WaveformGraph graph;

        protected GraphElement(GraphElement parent = null) { this.parent = parent; }

        // The graph showing this part; a part owned by another part (axis divisions) uses its owner's.
        internal WaveformGraph Graph { get { return parent != null ? parent.Graph : graph; } set { graph = value; } }

        // Stores a property value and repaints the graph.
        protected void Set<T>(ref T field, T value)
        {
            field = value;
            Graph?.Invalidate();
        }
    }

    public class GraphElementCollection<T> : Collection<T> where T : GraphElement
    {
        readonly WaveformGraph owner;

        internal GraphElementCollection(WaveformGraph owner) { this.owner = owner; }

        public void AddRange(T[] items)
        {
            foreach (T item in items)
                Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            item.Graph = owner;
            base.InsertItem(index, item);
            owner.Rescale();
        }
    }
}
