// Part of the stand-in for the power-quality meter device, which can't be had here (see Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace MeterStandIn
{
    /// <summary>
    /// The stand-in meter's measurement memory: the body of an .mpq file held as its pieces (event
    /// headers, recorded-data blocks, long-time-data blocks), laid out as MPQParser reads them.
    /// Downloads write the chosen pieces back out in the same layout; erases drop pieces.
    /// </summary>
    class MeasurementStore
    {
        const string NL = "\r\n";
        static readonly Encoding Latin1 = Parser.GetEncoding();

        class EventHeader { public int Id; public DateTime? Time; public string Line; }
        class RecordBlock { public int EventId; public byte[] Raw; }
        class LtdBlock
        {
            public string Id, Descr, Type, Info, Serial, Rate;
            public int RateSeconds, Channels, ValueSize;
            public DateTime Start;
            public byte[] Data;
            public int Samples { get { return Channels == 0 ? 0 : Data.Length / (Channels * ValueSize); } }
            public DateTime Stop { get { return Start.AddSeconds((double)RateSeconds * Math.Max(0, Samples - 1)); } }
            public LtdBlock Copy() { return (LtdBlock)MemberwiseClone(); }
        }

        List<EventHeader> events = new List<EventHeader>();
        List<RecordBlock> records = new List<RecordBlock>();
        List<LtdBlock> ltds = new List<LtdBlock>();
        string configPrefix = "$";
        string ltdCountPrefix = "";
        byte[] gap = new byte[0];
        byte[] buf;
        int pos;

        public MeasurementStore(byte[] file)
        {
            buf = file;
            if (buf.Length > 0 && buf[0] == '<')
            {
                while (!ReadLine().Trim().StartsWith("</mpq2")) { }
            }
            int nEvents = int.Parse(ReadLine(), NumberStyles.HexNumber);
            for (int i = 0; i < nEvents; i++)
            {
                EventHeader ev = new EventHeader();
                ev.Line = ReadLine();
                string[] parts = ev.Line.Split(';');
                ev.Id = int.Parse(parts[0], NumberStyles.HexNumber);
                try { ev.Time = Parser.string2DateTime(parts[1] + ";" + parts[2] + ";" + parts[3]); } catch { }
                events.Add(ev);
            }
            string config = ReadLine();
            configPrefix = config.Substring(0, config.Length - 4);
            int left = int.Parse(config.Substring(config.Length - 4), NumberStyles.HexNumber);
            while (left != 0 && pos < buf.Length)
            {
                int start = pos;
                RecordBlock rb = new RecordBlock();
                rb.EventId = int.Parse(ReadLine(), NumberStyles.HexNumber);
                ReadLine();
                int length = int.Parse(ReadLine(), NumberStyles.HexNumber);
                for (int i = 0; i < 4; i++) ReadLine();
                pos += length;
                rb.Raw = Slice(start, pos);
                records.Add(rb);
                string counter = ReadLine();
                left = counter == null ? 0 : int.Parse(counter, NumberStyles.HexNumber);
            }
            ReadLongTimeData();
        }

        /// <summary>
        /// As MPQParser: 7 lines after the recorded data, then the first line starting with
        /// "Voltage" or "Energy" is the first block's info; the line 5 before it holds the count.
        /// </summary>
        void ReadLongTimeData()
        {
            int gapStart = pos;
            for (int i = 0; i < 7 && pos < buf.Length; i++) ReadLine();
            List<int> starts = new List<int>();
            List<string> lines = new List<string>();
            string line = "";
            while (!line.StartsWith("Voltage") && !line.StartsWith("Energy") && pos < buf.Length)
            {
                starts.Add(pos);
                line = ReadLine();
                lines.Add(line);
            }
            int n = lines.Count;
            if (pos >= buf.Length || n < 6)
            {
                gap = Slice(gapStart, buf.Length);
                return;
            }
            gap = Slice(gapStart, starts[n - 6]);
            string countLine = lines[n - 6];
            ltdCountPrefix = countLine.Substring(0, countLine.Length - 4);
            int left = int.Parse(countLine.Substring(countLine.Length - 4), NumberStyles.HexNumber);
            bool first = true;
            while (left > 0 && pos < buf.Length)
            {
                LtdBlock b = new LtdBlock();
                if (first)
                {
                    b.Id = lines[n - 5]; b.Descr = lines[n - 4]; b.Type = lines[n - 2]; b.Info = line;
                    b.Data = new byte[int.Parse(lines[n - 3], NumberStyles.HexNumber)];
                }
                else
                {
                    b.Id = ReadLine(); b.Descr = ReadLine();
                    b.Data = new byte[int.Parse(ReadLine(), NumberStyles.HexNumber)];
                    b.Type = ReadLine();
                    b.Info = Latin1.GetString(Slice(pos, pos + 32));
                    pos += 32;
                    ReadLine();
                }
                first = false;
                b.Id = b.Id.ToUpper();
                b.Serial = Latin1.GetString(Slice(pos, pos + 16));
                pos += 16;
                ReadLine();
                b.Rate = ReadLine();
                b.RateSeconds = (int)Parser.SpcAFToDouble(b.Rate);
                b.Start = Parser.string2DateTime(ReadLine());
                Array.Copy(buf, pos, b.Data, 0, b.Data.Length);
                pos += b.Data.Length;
                b.ValueSize = b.Type == "01" ? 8 : 4;
                try
                {
                    b.Channels = new LongTimeData(b.Id, int.Parse(b.Descr, NumberStyles.HexNumber), b.Type, b.Info, b.Serial, b.RateSeconds, b.Start, b.Data.Length).GetNoOfChannels();
                }
                catch
                {
                    b.Channels = 0;
                }
                ltds.Add(b);
                left = int.Parse(ReadLine(), NumberStyles.HexNumber);
            }
        }

        string ReadLine()
        {
            if (pos >= buf.Length) return null;
            int start = pos;
            while (pos < buf.Length && buf[pos] != '\r' && buf[pos] != '\n') pos++;
            string line = Latin1.GetString(buf, start, pos - start);
            if (pos < buf.Length)
                pos += (buf[pos] == '\r' && pos + 1 < buf.Length && buf[pos + 1] == '\n') ? 2 : 1;
            return line;
        }

        byte[] Slice(int from, int to)
        {
            byte[] part = new byte[to - from];
            Array.Copy(buf, from, part, 0, part.Length);
            return part;
        }

        /// <summary>
        /// The data set a download digit asks for: 2 events, 9 energy, 8 all but energy,
        /// 5 interharmonics; 3/0/4/1 the long-time data without energy, with harmonics for 4/1.
        /// </summary>
        static bool IncludesLtd(char dataSet, string id)
        {
            LongTimeData.LtdType type = LongTimeData.GetLtdType(id);
            bool energy = type == LongTimeData.LtdType.ENERGY;
            bool harm = type == LongTimeData.LtdType.IND_HARM_U || type == LongTimeData.LtdType.IND_HARM_I
                || type == LongTimeData.LtdType.INTERHARMONICS || type == LongTimeData.LtdType.POWER_HARMONICS;
            switch (dataSet)
            {
                case '9': return energy;
                case '8': return !energy;
                case '5': return type == LongTimeData.LtdType.INTERHARMONICS;
                case '0': case '1': case '3': case '4':
                    return !energy && (!harm || dataSet == '1' || dataSet == '4');
                default: return false;
            }
        }

        /// <summary>
        /// Writes the data set out as an .mpq body; with a range only events and samples inside it.
        /// </summary>
        public byte[] Download(char dataSet, DateTime? from, DateTime? to)
        {
            DateTime min = from ?? DateTime.MinValue, max = to ?? DateTime.MaxValue;
            List<EventHeader> evs = new List<EventHeader>();
            if (dataSet == '2' || dataSet == '8')
            {
                foreach (EventHeader ev in events)
                {
                    if (from == null || (ev.Time.HasValue && ev.Time.Value >= min && ev.Time.Value <= max))
                        evs.Add(ev);
                }
            }
            List<LtdBlock> blocks = new List<LtdBlock>();
            foreach (LtdBlock b in ltds)
            {
                if (!IncludesLtd(dataSet, b.Id)) continue;
                LtdBlock t = from == null ? b : Trim(b, min, max);
                if (t != null) blocks.Add(t);
            }
            return Write(evs, blocks);
        }

        static LtdBlock Trim(LtdBlock b, DateTime from, DateTime to)
        {
            if (b.Channels == 0 || b.RateSeconds <= 0)
                return b.Start <= to && b.Stop >= from ? b : null;
            int first = (int)Math.Max(0, Math.Ceiling((from - b.Start).TotalSeconds / b.RateSeconds));
            int last = (int)Math.Min(b.Samples - 1, Math.Floor((to - b.Start).TotalSeconds / b.RateSeconds));
            if (last < first) return null;
            LtdBlock t = b.Copy();
            int sampleSize = b.Channels * b.ValueSize;
            t.Data = new byte[(last - first + 1) * sampleSize];
            Array.Copy(b.Data, first * sampleSize, t.Data, 0, t.Data.Length);
            t.Start = b.Start.AddSeconds((double)first * b.RateSeconds);
            return t;
        }

        byte[] Write(List<EventHeader> evs, List<LtdBlock> blocks)
        {
            MemoryStream ms = new MemoryStream();
            Action<string> text = s => { byte[] bytes = Latin1.GetBytes(s); ms.Write(bytes, 0, bytes.Length); };
            text(evs.Count.ToString("X4") + NL);
            HashSet<int> ids = new HashSet<int>();
            foreach (EventHeader ev in evs)
            {
                text(ev.Line + NL);
                ids.Add(ev.Id);
            }
            List<RecordBlock> recs = records.FindAll(r => ids.Contains(r.EventId));
            text(configPrefix + recs.Count.ToString("X4") + NL);
            for (int i = 0; i < recs.Count; i++)
            {
                ms.Write(recs[i].Raw, 0, recs[i].Raw.Length);
                text((recs.Count - 1 - i).ToString("X4") + NL);
            }
            ms.Write(gap, 0, gap.Length);
            if (blocks.Count > 0)
            {
                text(ltdCountPrefix + blocks.Count.ToString("X4") + NL);
                for (int i = 0; i < blocks.Count; i++)
                {
                    LtdBlock b = blocks[i];
                    text(b.Id + NL + b.Descr + NL + b.Data.Length.ToString("x8") + NL + b.Type + NL
                        + b.Info.PadRight(32).Substring(0, 32) + NL + b.Serial + NL + b.Rate + NL
                        + b.Start.ToString("yyyy-MM-dd;HH:mm:ss;fff") + NL);
                    ms.Write(b.Data, 0, b.Data.Length);
                    text((blocks.Count - 1 - i).ToString("X4") + NL);
                }
            }
            return ms.ToArray();
        }

        /// <summary>
        /// The whole memory, as a download of events and all long-time data would give it.
        /// </summary>
        public int Size
        {
            get
            {
                return Write(events, ltds).Length;
            }
        }

        /// <summary>
        /// The serial number in the text of the system-information event (type 201), if any.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                foreach (EventHeader ev in events)
                {
                    string[] parts = ev.Line.Split(';');
                    if (parts.Length > 18 && parts[4] == "201" && parts[18].Length >= 10)
                        return parts[18].Substring(0, 10);
                }
                return null;
            }
        }

        public void EraseAll()
        {
            events.Clear();
            records.Clear();
            ltds.Clear();
        }

        /// <summary>
        /// Drops the events (and their recorded data) older than the given time.
        /// </summary>
        public void EraseEvents(DateTime before)
        {
            events.RemoveAll(ev => !ev.Time.HasValue || ev.Time.Value < before);
            records.RemoveAll(r => !events.Exists(ev => ev.Id == r.EventId));
        }

        /// <summary>
        /// The latest stored sample of a channel of the newest block with that id; NaN if none.
        /// </summary>
        public float Latest(string id, int channel)
        {
            LtdBlock found = null;
            foreach (LtdBlock b in ltds)
            {
                if (b.Id == id && b.Samples > 0 && channel < b.Channels && (found == null || b.Stop > found.Stop))
                    found = b;
            }
            if (found == null) return float.NaN;
            int offset = ((found.Samples - 1) * found.Channels + channel) * found.ValueSize;
            return found.ValueSize == 8 ? (float)BitConverter.ToDouble(found.Data, offset) : BitConverter.ToSingle(found.Data, offset);
        }

        public DateTime DataFrom
        {
            get
            {
                DateTime t = DateTime.MaxValue;
                foreach (EventHeader ev in events) if (ev.Time.HasValue && ev.Time.Value < t) t = ev.Time.Value;
                foreach (LtdBlock b in ltds) if (b.Start < t) t = b.Start;
                return t == DateTime.MaxValue ? DateTime.MinValue : t;
            }
        }

        public DateTime DataTo
        {
            get
            {
                DateTime t = DateTime.MinValue;
                foreach (EventHeader ev in events) if (ev.Time.HasValue && ev.Time.Value > t) t = ev.Time.Value;
                foreach (LtdBlock b in ltds) if (b.Stop > t) t = b.Stop;
                return t;
            }
        }
    }
}
