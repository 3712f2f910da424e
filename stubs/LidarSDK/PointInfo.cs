// Stand-in for the maker's LiDAR SDK (TelveLix.LidarSDK, not available): the point layout of a text
// point file (PointInfo, its channels, and the serialisable wrapper kept in the preferences). Not the
// SDK itself. A PointInfo wraps a block of unmanaged memory laid out as the native engine stand-in
// lays out its own blocks (one GCHandle at offset 0 pointing to the managed state), so the engine
// stand-in can wrap, copy and compare the same layouts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TelveLix.LidarSDK
{
    /// <summary>One column of a point file: name, data type, bit width and quantization.</summary>
    public class ChannelInfo
    {
        private string m_name;
        private DataType m_dataType;
        private uint m_bits;
        private double m_quantization;

        public ChannelInfo()
        {
        }

        public void init(string name, DataType dataType, int bits, double quantization)
        {
            m_name = name;
            m_dataType = dataType;
            m_bits = (uint)bits;
            m_quantization = quantization;
        }

        public void init(ChannelInfo other)
        {
            if (other == null)
                throw new ArgumentNullException("other");
            init(other.m_name, other.m_dataType, (int)other.m_bits, other.m_quantization);
        }

        public string getName() { return m_name; }
        public DataType getDataType() { return m_dataType; }
        public uint getBits() { return m_bits; }
        public double getQuantization() { return m_quantization; }

        public override bool Equals(object obj)
        {
            var other = obj as ChannelInfo;
            return other != null && m_name == other.m_name && m_dataType == other.m_dataType
                && m_bits == other.m_bits && m_quantization.Equals(other.m_quantization);
        }

        public override int GetHashCode()
        {
            return (m_name ?? "").GetHashCode() ^ (int)m_dataType ^ (int)m_bits;
        }
    }

    /// <summary>The state object a PointInfo block points to.</summary>
    public sealed class PointInfoState : ICloneable
    {
        public readonly List<ChannelInfo> Channels = new List<ChannelInfo>();

        public object Clone()
        {
            var copy = new PointInfoState();
            foreach (var c in Channels)
            {
                var ci = new ChannelInfo();
                ci.init(c);
                copy.Channels.Add(ci);
            }
            return copy;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PointInfoState;
            if (other == null || other.Channels.Count != Channels.Count)
                return false;
            for (int i = 0; i < Channels.Count; i++)
                if (!Channels[i].Equals(other.Channels[i]))
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int h = Channels.Count;
            foreach (var c in Channels)
                h = h * 31 + c.GetHashCode();
            return h;
        }
    }

    /// <summary>
    /// The channel layout of a point file. XML form (Utils.XmlSerialize): NumChannels, then Name,
    /// Datatype ("DATATYPE_" + the DataType name), Bits and Quantization for each channel.
    /// </summary>
    public class PointInfo : IDisposable, IXmlSerializable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;
        private readonly PointInfoState m_detached = new PointInfoState();

        public PointInfo(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        public PointInfo()
            : this(Marshal.AllocHGlobal(IntPtr.Size), true)
        {
            Marshal.WriteIntPtr(swigCPtr.Handle, GCHandle.ToIntPtr(GCHandle.Alloc(new PointInfoState())));
        }

        public static HandleRef getCPtr(PointInfo obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~PointInfo()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn)
                {
                    swigCMemOwn = false;
                    IntPtr h = Marshal.ReadIntPtr(swigCPtr.Handle);
                    if (h != IntPtr.Zero)
                        GCHandle.FromIntPtr(h).Free();
                    Marshal.FreeHGlobal(swigCPtr.Handle);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
                GC.SuppressFinalize(this);
            }
        }

        private List<ChannelInfo> Channels
        {
            get { return State.Channels; }
        }

        /// <summary>The state of the wrapped block (an empty one for a null pointer).</summary>
        private PointInfoState State
        {
            get
            {
                IntPtr block = swigCPtr.Handle;
                if (block == IntPtr.Zero)
                    return m_detached;
                IntPtr h = Marshal.ReadIntPtr(block);
                if (h == IntPtr.Zero)
                {
                    h = GCHandle.ToIntPtr(GCHandle.Alloc(new PointInfoState()));
                    Marshal.WriteIntPtr(block, h);
                }
                return (PointInfoState)GCHandle.FromIntPtr(h).Target;
            }
        }

        /// <summary>Resets the layout to count unnamed channels.</summary>
        public void init(uint count)
        {
            var list = Channels;
            list.Clear();
            for (uint i = 0; i < count; i++)
                list.Add(new ChannelInfo());
        }

        /// <summary>Makes this layout a copy of other's.</summary>
        public void init(PointInfo other)
        {
            var source = other.Channels.ToArray();
            var list = Channels;
            list.Clear();
            foreach (var c in source)
            {
                var ci = new ChannelInfo();
                ci.init(c);
                list.Add(ci);
            }
        }

        public uint getNumChannels()
        {
            return (uint)Channels.Count;
        }

        /// <summary>The channel itself (not a copy): init on it changes this layout.</summary>
        public ChannelInfo getChannel(uint index)
        {
            return Channels[(int)index];
        }

        /// <summary>The first channel with that name, or null.</summary>
        public ChannelInfo getChannel(string name)
        {
            foreach (var c in Channels)
                if (c.getName() == name)
                    return c;
            return null;
        }

        /// <summary>True when the layout has X, Y and Z channels.</summary>
        public bool hasValidXYZ()
        {
            return getChannel("X") != null && getChannel("Y") != null && getChannel("Z") != null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PointInfo;
            return other != null && State.Equals(other.State);
        }

        public override int GetHashCode()
        {
            return State.GetHashCode();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var list = Channels;
            list.Clear();
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            int count = int.Parse(reader.ReadElementString("NumChannels"), CultureInfo.InvariantCulture);
            for (int i = 0; i < count; i++)
            {
                var ci = new ChannelInfo();
                string name = reader.ReadElementString("Name");
                string type = reader.ReadElementString("Datatype");
                int bits = int.Parse(reader.ReadElementString("Bits"), CultureInfo.InvariantCulture);
                double quantization = double.Parse(reader.ReadElementString("Quantization"), CultureInfo.InvariantCulture);
                ci.init(name, (DataType)Enum.Parse(typeof(DataType), type.Substring(DataTypePrefix.Length)), bits, quantization);
                list.Add(ci);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var list = Channels;
            writer.WriteElementString("NumChannels", list.Count.ToString(CultureInfo.InvariantCulture));
            foreach (var c in list)
            {
                writer.WriteElementString("Name", c.getName() ?? "");
                writer.WriteElementString("Datatype", DataTypePrefix + c.getDataType());
                writer.WriteElementString("Bits", c.getBits().ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("Quantization", c.getQuantization().ToString("R", CultureInfo.InvariantCulture));
            }
        }

        private const string DataTypePrefix = "DATATYPE_";
    }

    /// <summary>
    /// A PointInfo in a form XmlSerializer can store as a property. It keeps its own copy of the
    /// layout; getPointInfo builds a new PointInfo from that stored layout on each call.
    /// </summary>
    public class SerializablePointInfo : IXmlSerializable
    {
        private readonly PointInfo m_pointInfo = new PointInfo();

        public SerializablePointInfo()
        {
        }

        public SerializablePointInfo(PointInfo pointInfo)
        {
            m_pointInfo.init(pointInfo);
        }

        public PointInfo getPointInfo()
        {
            var pointInfo = new PointInfo();
            pointInfo.init(m_pointInfo);
            return pointInfo;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            m_pointInfo.ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            m_pointInfo.WriteXml(writer);
        }
    }
}
