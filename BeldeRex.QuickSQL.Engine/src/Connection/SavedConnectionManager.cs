/*
 * Holds the saved connections in memory, loaded from an XML file at construction and written back
 * to the same file by Save. Entries are ordered by last-connected time, newest first, after
 * loading and after adding from a live connection. Adding an entry equal to an existing one
 * replaces it in place instead of duplicating it. Clear writes the empty list to disk at once,
 * while Remove and the SavedConnection overload of Add change only memory until Save is called.
 */
namespace BeldeRex.QuickSQL.Engine.Connection;

using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml;
using BeldeRex.Data.Xml;
using BeldeRex.QuickSQL.Shared.Connection;

/// <summary>
/// Orders by LastConnected only; because of the null-forgiving operators, a null entry throws
/// instead of sorting to one end.
/// </summary>
internal class SavedConnectionComparer : IComparer<SavedConnection>
{
    public bool Descending { get; set; }

    public int Compare(SavedConnection? x, SavedConnection? y)
    {
        if (this.Descending)
        {
            return y!.LastConnected.CompareTo(x!.LastConnected);
        }
        else
        {
            return x!.LastConnected.CompareTo(y!.LastConnected);
        }
    }
}

public class SavedConnectionManager : IEnumerable<SavedConnection>
{
    private readonly List<SavedConnection> savedConnections;

    public string FileName { get; }

    public SavedConnectionManager(string fileName)
    {
        savedConnections = [];
        FileName = fileName;
        LoadXmlFile();
        // Sort(true) puts the most recently connected entry first.
        Sort(true);
    }

    /// <summary>
    /// A missing file leaves the list empty; each node goes through Add, so equal entries in the
    /// file collapse into one.
    /// </summary>
    private void LoadXmlFile()
    {
        if (File.Exists(FileName))
        {
            var processor = new XmlProcessor(FileName);
            IEnumerable nodes = processor.GetNodesFromPath("savedConnections/connection");
            foreach (XmlNode? node in nodes.OfType<XmlNode>())
            {
                var connection = new SavedConnection(node);
                this.Add(connection);
            }
        }
    }

    public void Sort(bool descending) =>
        this.savedConnections.Sort(new SavedConnectionComparer { Descending = descending });

    public void Clear()
    {
        this.savedConnections.Clear();
        this.Save();
    }

    public void Remove(SavedConnection savedConnection) => this.savedConnections.Remove(savedConnection);

    /// <summary>
    /// SavedConnection equality decides a match; on a match the stored entry is overwritten at its
    /// current index, so its position holds until the next sort.
    /// </summary>
    public void Add(SavedConnection savedConnection)
    {
        if (savedConnections.Any(sc => sc.Equals(savedConnection)))
        {
            savedConnections[savedConnections.IndexOf(savedConnection)] = savedConnection;
        }
        else
        {
            this.savedConnections.Add(savedConnection);
        }
    }

    /// <summary>
    /// Re-sorts newest first after every add, so entries made from live connections keep the list
    /// ordered.
    /// </summary>
    public void Add(DatabaseConnectBase connectBase)
    {
        var savedConnection = new SavedConnection(connectBase);
        this.Add(savedConnection);
        Sort(true);
    }

    /// <summary>
    /// Rewrites the whole file from memory under a savedConnections root, in the list's current
    /// order.
    /// </summary>
    public void Save()
    {
        var creator = new XmlCreator("savedConnections");
        foreach (SavedConnection savedConnection in this.savedConnections)
        {
            creator.AppendNode(savedConnection);
        }

        creator.SaveToFile(this.FileName);
    }

    public IEnumerator<SavedConnection> GetEnumerator() => this.savedConnections.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
