/*
 * Reads a line-based text file that may start with an XML mpq2 overview, followed by a hex event
 * count, one semicolon-separated header per event, blocks of recorded event data, configuration
 * and reports, and finally long time data blocks. ParseMPQFile parses the overview with an
 * XmlReader unless asked to skip it, rewinds the stream, and then runs the line-based pass into
 * the same MPQ object. Each data block ends with a hex count of the blocks still to come, and that
 * count drives both read loops. SaveOverview rewrites only the overview with the current comments
 * and copies the rest of the file unchanged. The static currentLtd field is shared by every parse,
 * so parses running at the same time would overwrite each other's value.
 */
namespace ZalraNo.Parsing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using ZalraNo.Model.Event;

    /// <summary>
    /// This class reads and handles files .mpq/ .tdf/ .tde using the MPQReader-library.
    /// I tried to make it work for both Shc3 and Shc4 even though they differ a bit.
    /// </summary>
    public static class MPQParser
    {
        /// <summary>
        /// Holds the long time block that ParseLongTimeData built most recently, so its catch block
        /// can mark that block as failed. ParseMPQFile resets it at the start of every full parse.
        /// </summary>
        private static LongTimeData currentLtd = null;

        /// <summary>
        /// Parses the mpq file.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <returns>an MPQ file</returns>
        public static MPQ ParseMPQFile(Stream inputStream)
        {
            // Parses the overview as well, so HasOverview, the counts and the comments are filled
            // in whenever the stream begins with an mpq2 element.
            return ParseMPQFile(inputStream, false);
        }

        /// <summary>
        /// Parses the MPQ file.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <param name="skipOverview">if set to <c>true</c> [skip overview].</param>
        /// <returns>an MPQ file</returns>
        public static MPQ ParseMPQFile(Stream inputStream, bool skipOverview)
        {
            // Starts from an empty MPQ so the line pass always has a target, even when the
            // overview is skipped.
            MPQ mpq = new MPQ();
            if (!skipOverview)
            {
                try
                {
                    mpq = ParseOverView(inputStream);
                }
                catch
                {
                    // If the overview throws partway through, the half-filled object is thrown
                    // away, so a broken overview gives the same result as having no overview at
                    // all.
                    mpq = new MPQ();
                }
            }

            // The XML reader has moved the stream forward, and the line pass must start again from
            // the top because it skips the overview itself by looking for "</mpq2". This needs a
            // seekable stream.
            inputStream.Seek(0, SeekOrigin.Begin);
            // The private overload fills mpq in place and returns that same object, so its return
            // value can be ignored here.
            ParseMPQFile(inputStream, mpq);

            return mpq;
        }

        /// <summary>
        /// Parses the MPQ file.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <param name="mpq">The MPQ.</param>
        /// <returns>an MPQ file</returns>
        private static MPQ ParseMPQFile(Stream inputStream, MPQ mpq)
        {
            // Clears the shared block so that a failure before the first long time block is read
            // can't flag a block left over from an earlier parse.
            currentLtd = null;
            System.Text.Encoding latin1 = Parser.GetEncoding();
            try
            {
                // Disposing the StreamReader also closes inputStream, so the caller's stream is
                // closed once parsing finishes.
                using (StreamReader streamReader = new StreamReader(inputStream, latin1))
                {
                    // Hack for some old Shc4 tde-files
                    if (streamReader.Peek().Equals('<'))
                    {
                        // Discards lines up to and including the first one that starts with
                        // "</mpq2" after trimming. If no such line exists, ReadLine returns null,
                        // Trim throws, and the outer catch turns that into a parsing exception.
                        do
                        {
                        }
                        while (!streamReader.ReadLine().Trim().StartsWith("</mpq2"));
                    }

                    // The event count must be exactly four hex digits. For example, "001A" gives
                    // 26 headers, and a line of any other length aborts the whole parse.
                    string eventsStr = streamReader.ReadLine();
                    if (eventsStr.Length != 4)
                    {
                        throw new CalrevelParsingException("No of events string is in an incorrect format");
                    }

                    int nEvents = int.Parse(eventsStr, NumberStyles.HexNumber);
                    for (int i = 0; i < nEvents; i++)
                    {
                        // A header needs at least 19 fields. A shorter one makes an index throw,
                        // and the catch below records the event as a corrupt header. Because one
                        // line is still consumed, the next header stays aligned.
                        string eventString = streamReader.ReadLine();

                        // Parse the data from the event-header-string.
                        string[] evparts = eventString.Split(';');

                        // Create the new Event.
                        Event ev = new Event();
                        // The data stays hidden until ParseRecordedData finds a data block for
                        // this event id and clears the flag.
                        ev.HackHideData = true;
                        try
                        {
                            // Event ids are hex, so "00ff" becomes 255. The 0xffff check below
                            // runs after the assignment, which means 0xffff ends up in
                            // EventIdsCorruptHeaders.
                            ev.EventId = int.Parse(evparts[0], NumberStyles.HexNumber);

                            // There is no such evid, maybe some shc3 TDE file
                            if (ev.EventId == 0xffff)
                            {
                                throw new CalrevelParsingException("Invalid evid ffff");
                            }

                            // Fields 1 to 3 are joined back together with semicolons so that
                            // Parser.string2DateTime receives one combined time string.
                            ev.Time = Parser.string2DateTime(string.Format("{0};{1};{2}", evparts[1], evparts[2], evparts[3]));
                            ev.EventType = evparts[4];
                            // Fields 5 to 14 go through Parser.SpcAFToDouble, while fields 15 to
                            // 17 are parsed as plain decimal ints. A failure in any of them sends
                            // the event to the corrupt list.
                            ev.F0 = Parser.SpcAFToDouble(evparts[5]);
                            ev.F1 = Parser.SpcAFToDouble(evparts[6]);
                            ev.F2 = Parser.SpcAFToDouble(evparts[7]);
                            ev.F3 = Parser.SpcAFToDouble(evparts[8]);
                            ev.F4 = Parser.SpcAFToDouble(evparts[9]);
                            ev.F5 = Parser.SpcAFToDouble(evparts[10]);
                            ev.F6 = Parser.SpcAFToDouble(evparts[11]);
                            ev.F7 = Parser.SpcAFToDouble(evparts[12]);
                            ev.F8 = Parser.SpcAFToDouble(evparts[13]);
                            ev.F9 = Parser.SpcAFToDouble(evparts[14]);
                            ev.S0 = int.Parse(evparts[15]);
                            ev.S1 = int.Parse(evparts[16]);
                            ev.S2 = int.Parse(evparts[17]);
                            ev.Text = evparts[18];

                            // For this event type, the first ten chars of the text hold the serial
                            // number and the version starts after one more char. Each substring
                            // has its own empty catch: a 12-char text sets both, an 11-char text
                            // sets the version to an empty string, and a 10-char text sets only
                            // the serial number.
                            if (evparts[4].Equals(Event.SYSTEM_INFO_START_AFTER_ERASE))
                            {
                                // Read the PQ-serialnumber from the text in the event 201
                                try
                                {
                                    mpq.SerialNumber = evparts[18].Substring(0, 10);
                                }
                                catch
                                {
                                }

                                // Read the version from the text in the event 201
                                try
                                {
                                    mpq.Version = evparts[18].Substring(11);
                                }
                                catch
                                {
                                }
                            }

                            // The first header for an id wins. Later headers only have their id
                            // recorded, and SomethingIsFishy uses that record to skip a second
                            // data block for the id.
                            if (!mpq.Events.ContainsKey(ev.EventId))
                            {
                                mpq.Events.Add(ev.EventId, ev);
                            }
                            else
                            {
                                mpq.EventIdsDuplicateHeaderIds.Add(ev.EventId);
                            }
                        }
                        catch (Exception)
                        {
                            // If the id field itself failed to parse, EventId still holds the
                            // value Event starts with, so that is the value recorded here.
                            mpq.EventIdsCorruptHeaders.Add(ev.EventId);
                        }
                    }

                    // The line after the headers ends in four hex digits giving the number of data
                    // blocks. For example, a line ending in "0003" gives 3, and "0000" skips the
                    // recorded data section.
                    string configLine = streamReader.ReadLine();
                    int nrOfBlocksLeft = int.Parse(configLine.Substring(configLine.Length - 4), NumberStyles.HexNumber);
                    // ParseRecordedData overwrites the count from each block's trailing line, so
                    // the loop ends when a block reports that none are left or when the file ends.
                    while (nrOfBlocksLeft != 0 && !streamReader.EndOfStream)
                    {
                        ParseRecordedData(streamReader, mpq, ref nrOfBlocksLeft);
                    }

                    // Data is attached only after all blocks are read, because one event can
                    // receive several blocks with different data types in the same
                    // RecordedEventData.
                    foreach (Event ev in mpq.Events.Values)
                    {
                        if (mpq.RecordedEventDataCollection.ContainsKey(ev.EventId))
                        {
                            ev.Data = mpq.RecordedEventDataCollection[ev.EventId];
                        }
                    }

                    // Skip 7 lines.
                    for (int i = 0; i < 7; i++)
                    {
                        streamReader.ReadLine();
                    }

                    // Reset to zero, so that if the scan below reaches the end of the file, no
                    // long time blocks are parsed.
                    nrOfBlocksLeft = 0;

                    // HACK: it seems that the the long time data stream sometimes is one event too long
                    string blockCountLine = string.Empty;
                    string idLine = string.Empty;
                    string channelCountLine = string.Empty;
                    string dataLengthLine = string.Empty;
                    string typeLine = string.Empty;
                    string currentLine = string.Empty;
                    // Scans ahead to the first "Voltage" or "Energy" line while keeping the last
                    // five lines before it. The line five back (blockCountLine) holds the block count.
                    // The four lines after it, together with the match itself, form the first
                    // block's header: id, channels, data length, type and info.
                    while (!currentLine.StartsWith("Voltage") && !currentLine.StartsWith("Energy") && !streamReader.EndOfStream)
                    {
                        blockCountLine = idLine;
                        idLine = channelCountLine;
                        channelCountLine = dataLengthLine;
                        dataLengthLine = typeLine;
                        typeLine = currentLine;

                        currentLine = streamReader.ReadLine();
                    }

                    if (!streamReader.EndOfStream)
                    {
                        // The last four chars of the line are hex, so a line ending in "0002"
                        // means two long time blocks. If the marker is found among the first five
                        // lines read, blockCountLine is still empty, Substring throws, and the
                        // whole parse fails.
                        nrOfBlocksLeft = int.Parse(blockCountLine.Substring(blockCountLine.Length - 4), NumberStyles.HexNumber);
                    }

                    // The order must match how ParseLongTimeData indexes the list: 0 is the id, 1
                    // the channel count, 2 the data length, 3 the type and 4 the info.
                    List<string> hackStringList = new List<string>();
                    hackStringList.Add(idLine);
                    hackStringList.Add(channelCountLine);
                    hackStringList.Add(dataLengthLine);
                    hackStringList.Add(typeLine);
                    hackStringList.Add(currentLine);

                    // HACK END
                    while (nrOfBlocksLeft > 0 && !streamReader.EndOfStream)
                    {
                        // Only the first call gets the header lines collected by the scan. After
                        // that, the empty list tells ParseLongTimeData to read each header from
                        // the stream itself.
                        nrOfBlocksLeft = ParseLongTimeData(mpq, streamReader, nrOfBlocksLeft, hackStringList);
                        hackStringList = new List<string>(); // We own it, delete it after first round
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether from the count lines, the headers or a recorded data block,
                // is rethrown with the original as the inner exception. The public overload
                // doesn't catch it, so the caller never receives the partly filled MPQ.
                throw new CalrevelParsingException("Unable to parse data", ex);
            }

            return mpq;
        }

        /// <summary>
        /// Parses the long time data.
        /// </summary>
        /// <param name="mpq">The MPQ file.</param>
        /// <param name="streamReader">The stream reader to read data from.</param>
        /// <param name="nrOfBlocksLeft">The number of blocks left before this section of the mpq file is finished..</param>
        /// <param name="hackStringList">In some Shc4 TDE-files the beginning of the long time data is skewed.
        /// We solve that by sending in the string we got when we determined where to start reading.</param>
        /// <returns>The number of blocks left before this section of the mpq file is finished.</returns>
        private static int ParseLongTimeData(MPQ mpq, StreamReader streamReader, int nrOfBlocksLeft, List<string> hackStringList)
        {
            // A failure in any block marks that block as failed and returns zero. The caller's
            // loop then stops without an exception, and blocks already added stay in the MPQ.
            try
            {
                string idStr = string.Empty;
                int noOfChannels = -1;
                long dataLength = -1;
                string typeStr = string.Empty;
                string info = string.Empty;
                // An empty list means a normal block whose header lines are read here. Otherwise,
                // the five lines already read by the scan in ParseMPQFile are used in their stored
                // order.
                if (hackStringList.Count == 0)
                {
                    idStr = streamReader.ReadLine().ToUpper();
                    // Channel count and data length are hex lines, and the data length is the
                    // number of bytes of data that follow.
                    noOfChannels = int.Parse(streamReader.ReadLine(), NumberStyles.HexNumber);
                    dataLength = int.Parse(streamReader.ReadLine(), NumberStyles.HexNumber);
                    typeStr = streamReader.ReadLine();

                    // Read 32 chars of info.
                    byte[] infoBytes = new byte[32];
                    for (int i = 0; i < 32; i++)
                    {
                        infoBytes[i] = (byte)streamReader.Read();
                    }

                    // Read returns -1 at the end of the stream, and the byte cast turns that into
                    // 255, so a truncated file yields filler bytes here rather than an exception.
                    info = Parser.ByteArr2String(infoBytes);
                    // Discards the rest of the info line so the serial number starts on a fresh
                    // line.
                    streamReader.ReadLine();
                }
                else
                {
                    idStr = hackStringList[0].ToUpper();
                    noOfChannels = int.Parse(hackStringList[1], NumberStyles.HexNumber);
                    dataLength = int.Parse(hackStringList[2], NumberStyles.HexNumber);
                    typeStr = hackStringList[3];
                    // On the pre-read path the info is the whole marker line, not a fixed 32-char
                    // field as on the normal path.
                    info = hackStringList[4];
                }

                // Rejects a declared length larger than the whole file before any buffer of that
                // size is allocated. For example, 0x10000 declared in a 4096-byte file throws.
                CheckDeclaredLength(streamReader, dataLength);

                // 16 chars of serial no.
                byte[] snBytes = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    snBytes[i] = (byte)streamReader.Read();
                }

                string serialNoStr = Parser.ByteArr2String(snBytes);
                // Discards the rest of the serial number line, after which the sample rate and the
                // start time each sit on their own line.
                streamReader.ReadLine();
                int sampleRate = (int)Parser.SpcAFToDouble(streamReader.ReadLine());
                DateTime time = Parser.string2DateTime(streamReader.ReadLine());

                LongTimeData ltd = new LongTimeData(idStr, noOfChannels, typeStr, info, serialNoStr, sampleRate, time, dataLength);
                // The block is recorded before its data is read, so a failure while reading
                // channel data flags this block as failed.
                currentLtd = ltd;
                // Blocks whose id LongTimeData.IsImplemented rejects are passed over by reading
                // dataLength chars. For the others, type "01" selects 8-byte doubles and any other
                // type selects 4-byte floats.
                if (LongTimeData.IsImplemented(idStr))
                {
                    ParseLtdChannelData(streamReader, dataLength, ltd, typeStr.Equals("01"), sampleRate, time);
                }
                else
                {
                    char[] trash = new char[dataLength];
                    streamReader.Read(trash, 0, (int)dataLength);
                }

                mpq.LongTimeDataCollection.Add(ltd.Id, ltd);

                // Read several things , lets not care about them now....
                string configLine = streamReader.ReadLine();
                // The trailing line is the hex count of blocks still to come, and "0000" ends the
                // caller's loop. A line that isn't hex lands in the catch and also ends it.
                nrOfBlocksLeft = int.Parse(configLine, NumberStyles.HexNumber);
            }
            catch (Exception)
            {
                // Something went wrong. Most probably something then for the upcoming events also.
                // Lets not keep trying.
                if (currentLtd != null)
                {
                    currentLtd.ParseFailed = true;
                }

                // Returning zero makes ParseMPQFile stop reading long time blocks.
                nrOfBlocksLeft = 0;
            }

            return nrOfBlocksLeft;
        }

        /// <summary>
        /// Parses the LTD channel data.
        /// </summary>
        /// <param name="streamReader">The stream reader.</param>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="ltd">The ltd.</param>
        /// <param name="doubleValues">if set to <c>true</c> [double values].</param>
        /// <param name="sampleRate">The sample rate.</param>
        /// <param name="startTime">The start time.</param>
        public static void ParseLtdChannelData(StreamReader streamReader, long dataLength, LongTimeData ltd, bool doubleValues, int sampleRate, DateTime startTime)
        {
            // Values are interleaved by channel. With three channels, successive values go to
            // channels 0, 1, 2, 0, 1, 2 and so on.
            int noOfChannels = ltd.GetNoOfChannels();

            // The channel we are currently reading data for.
            int channelIndex = 0;

            // Each channel gets the block's start time and sample rate so its samples can be
            // placed in time. With zero channels, the first value indexes an empty array and
            // throws.
            ChannelDataModel[] chans = new ChannelDataModel[noOfChannels];
            for (int c = 0; c < noOfChannels; c++)
            {
                chans[c] = new ChannelDataModel();
                chans[c].ChannelIndex = c;
                chans[c].StartTime = startTime;
                chans[c].SampleRate = sampleRate;
            }

            // Type "01" data is 8-byte doubles and everything else is 4-byte floats. For example,
            // a dataLength of 48 gives 6 doubles or 12 floats.
            int bytesPerValue = doubleValues ? 8 : 4;
            int cnt = 0;
            // The loop reads whole values only, so a dataLength of 10 with floats reads 12 chars
            // and ends 2 chars past the declared block.
            while (cnt < dataLength)
            {
                byte[] buffer = new byte[bytesPerValue];
                for (int i = 0; i < bytesPerValue; i++)
                {
                    // Each char read is taken as one byte. The original bytes come back only when
                    // the encoding from Parser.GetEncoding maps bytes to chars one to one.
                    buffer[i] = (byte)streamReader.Read();
                }

                // Only float values carry a flag, taken from the lowest bit of the first byte. On
                // a little-endian machine that is the lowest mantissa bit, which BitConverter
                // still includes in the value.
                bool flag = !doubleValues && ParseFlag(buffer[0]);
                double val;
                if (doubleValues)
                {
                    val = BitConverter.ToDouble(buffer, 0);
                }
                else
                {
                    val = BitConverter.ToSingle(buffer, 0);
                }

                // Magnitudes below 1e-6 are snapped to exactly zero, so 3.2e-7 is stored as 0
                // while 1.5e-6 is kept.
                if (Math.Abs(val) < 0.000001)
                {
                    val = 0;
                }

                chans[channelIndex].addValue(val, flag);

                channelIndex++;
                if (channelIndex == noOfChannels)
                {
                    channelIndex = 0;
                }

                cnt += bytesPerValue;
            }

            // Add all the data to the ltd.
            for (int i = 0; i < noOfChannels; i++)
            {
                ltd.ChannelData.Add(i, chans[i]);
            }
        }

        /// <summary>
        /// Parses the flag bit.
        /// </summary>
        /// <param name="flagByte">The flag byte.</param>
        /// <returns>True if the bit is "on", false if it is "off".</returns>
        private static bool ParseFlag(byte flagByte)
        {
            // Tests bit 0 only, so 0x03 gives true and 0x02 gives false.
            bool returnValue = false;
            byte bitMask = 0x01;
            if ((flagByte & bitMask) > 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Parses the data for an event.
        /// </summary>
        /// <param name="streamReader">The stream reader.</param>
        /// <param name="mpq">The mpq-file.</param>
        /// <param name="nrOfBlocksLeft">This section of the mpq file is done when nrOfBlocksLeft = 0.</param>
        private static void ParseRecordedData(StreamReader streamReader, MPQ mpq, ref int nrOfBlocksLeft)
        {
            // Stays at -1 until the id line parses, so the error message below includes only an id
            // that was actually read.
            int evId = -1;
            try
            {
                bool skipEvent = false;
                string evIdStr = streamReader.ReadLine();
                Event ev = null;
                // An id that isn't hex, or has no header, leaves ev null. Its block is still read
                // below so the stream stays aligned on the next block.
                try
                {
                    evId = int.Parse(evIdStr, NumberStyles.HexNumber);
                    ev = mpq.Events[evId];
                    ev.HackHideData = false;
                }
                catch
                {
                    // If the id line itself wasn't hex, this records -1. If only the header lookup
                    // failed, it records the parsed id.
                    mpq.EventIdsSkippedEventData.Add(evId);
                }

                // Data types are compared in lower case, both against data already stored and
                // against the types of stored reports.
                string dataTypeStr = streamReader.ReadLine().ToLower();

                // A second block with the same id and data type, or a second report block for an
                // id, is skipped, so the first one read is the one kept.
                if ((mpq.RecordedEventDataCollection.ContainsKey(evId)
                    && mpq.RecordedEventDataCollection[evId].ContainsKey(dataTypeStr))
                    || (mpq.Reports.ContainsKey(evId) && dataTypeStr.Equals(mpq.Reports[evId].DataType)))
                {
                    skipEvent = true;
                    mpq.EventIdsDuplicateEventData.Add(evId);
                }

                // A block is also skipped when its id had duplicate headers and already has data,
                // or when report events and "14" blocks don't pair up as DontMatch requires.
                if (SomethingIsFishy(mpq, evId, dataTypeStr))
                {
                    skipEvent = true;
                    mpq.EventIdsSkippedEventData.Add(evId);
                }

                // The block length is a hex byte count, so "0400" means 1024 bytes.
                int blockLength = int.Parse(streamReader.ReadLine(), NumberStyles.HexNumber);
                CheckDeclaredLength(streamReader, blockLength);

                // These four header lines are read even for skipped blocks, so the stream is at
                // the data when the skip reads blockLength chars.
                int nrOfChannels = (int)Parser.SpcAFToDouble(streamReader.ReadLine());
                int preTrigTime = (int)Parser.SpcAFToDouble(streamReader.ReadLine());
                int postTrigTime = (int)Parser.SpcAFToDouble(streamReader.ReadLine());
                int sampleRate = (int)Parser.SpcAFToDouble(streamReader.ReadLine());

                if (skipEvent || ev == null)
                {
                    // We don't have this event or we already have this data. Skip the data.
                    streamReader.Read(new char[blockLength], 0, blockLength);
                }
                else if (ev.EventType.Equals(Event.PARAMETER_SETUP))
                {
                    // Read the SHC3 config
                    byte[] byteData = new byte[blockLength];
                    for (int i = 0; i < blockLength; i++)
                    {
                        byteData[i] = (byte)streamReader.Read();
                    }

                    // This config is parsed from a stream, unlike the byte array overload used for
                    // the other config and for reports. Its "AH" entry, when present, becomes the
                    // unit name.
                    Hashtable config = Parser.ParseParameters(new MemoryStream(byteData));
                    if (config.ContainsKey("AH"))
                    {
                        mpq.UnitName = (string)config["AH"];
                    }

                    mpq.SetConfiguration(config);
                }
                else if (ev.EventType.Equals(Event.CONFIGURATION_HISTORY))
                {
                    // Read the SHC4 config
                    byte[] byteData = new byte[blockLength];
                    for (int i = 0; i < blockLength; i++)
                    {
                        byteData[i] = (byte)streamReader.Read();
                    }

                    ParameterCollection config = Parser.ParseParameters(byteData);
                    // Stored under the event id, so each configuration event keeps its own
                    // parameter set.
                    mpq.ConfigurationHistory.Add(ev.EventId, config);
                }
                else if (ev.IsReport)
                {
                    // Report type 051 is a failed report.
                    bool reportFailed = false;
                    if (ev.EventType == Event.NORM_REPORT_FAILED)
                    {
                        reportFailed = true;
                    }

                    byte[] byteData = new byte[blockLength];
                    for (int i = 0; i < blockLength; i++)
                    {
                        byteData[i] = (byte)streamReader.Read();
                    }

                    Report report = new Report(Parser.ParseParameters(byteData), reportFailed);
                    report.DataType = dataTypeStr;
                    report.DataLength = blockLength;
                    report.PreTrigTime = preTrigTime;
                    report.PostTrigTime = postTrigTime;
                    report.NrOfChannels = nrOfChannels;
                    report.SampleRate = sampleRate;
                    // Rounds the F9 header field to whole days. Math.Round rounds halves to even,
                    // so 6.6 gives 7 and 6.5 gives 6.
                    report.NoOfDays = (int)Math.Round(ev.F9, 0);

                    // A second report block for an id was already turned into a skip above, and
                    // DontMatch makes every accepted report block type "14", so each id reaches
                    // this Add once.
                    mpq.Reports.Add(ev.EventId, report);
                }
                else // An event with recorded data
                {
                    // More channels than the block has bytes is rejected; for an empty block, one
                    // channel is still allowed. For example, 5 channels in a 4-byte block throws,
                    // while 1 channel with blockLength 0 passes.
                    if (nrOfChannels > Math.Max(blockLength, 1))
                    {
                        throw new CalrevelParsingException("No of channels exceeds the block length");
                    }

                    RecordDataModel recordedData = new RecordDataModel(dataTypeStr, blockLength, nrOfChannels, preTrigTime, postTrigTime, sampleRate);

                    int chanIndex = 0;
                    ChannelDataModel[] channels = new ChannelDataModel[nrOfChannels];
                    for (int c = 0; c < nrOfChannels; c++)
                    {
                        channels[c] = new ChannelDataModel();
                        channels[c].ChannelIndex = c;
                    }

                    // Recorded data is always 4-byte floats interleaved by channel, with no flag
                    // bit. For example, 2 channels and a blockLength of 16 give two values each. A
                    // channel count of zero with a non-empty block throws on the first value.
                    for (int i = 0; i < blockLength; i += 4)
                    {
                        byte[] buffer = new byte[4];
                        buffer[0] = (byte)streamReader.Read();
                        buffer[1] = (byte)streamReader.Read();
                        buffer[2] = (byte)streamReader.Read();
                        buffer[3] = (byte)streamReader.Read();
                        bool flag = false;

                        float val = BitConverter.ToSingle(buffer, 0);

                        // Add the data to the correct channel.
                        channels[chanIndex].addValue(val, flag);
                        chanIndex++;

                        // We are back to the first channel.
                        if (chanIndex == nrOfChannels)
                        {
                            chanIndex = 0;
                        }
                    }

                    // Add the data to the recordedEvent
                    for (int c = 0; c < nrOfChannels; c++)
                    {
                        // Channels are keyed by their index as a string: "0", "1" and so on.
                        recordedData.addChannelData(c.ToString(), channels[c]);
                    }

                    // One RecordedEventData per event id holds one entry per data type, and that
                    // is what the duplicate check above looks up.
                    if (!mpq.RecordedEventDataCollection.ContainsKey(ev.EventId))
                    {
                        mpq.RecordedEventDataCollection.Add(ev.EventId, new RecordedEventData());
                    }

                    mpq.RecordedEventDataCollection[ev.EventId].Add(recordedData.DataType, recordedData);
                }

                // After each block comes the hex count of blocks remaining. A missing line at the
                // end of the file counts as zero.
                string configLine = streamReader.ReadLine();
                if (configLine == null)
                {
                    nrOfBlocksLeft = 0;
                }
                else
                {
                    nrOfBlocksLeft = int.Parse(configLine, NumberStyles.HexNumber);
                }
            }
            catch (Exception ex)
            {
                // The message shows the remaining-block count and the id as four lowercase hex
                // digits, so 26 becomes "001a". Unlike the long time section, a failure here
                // aborts the whole parse.
                string exceptionMessage = "Failed to parse event data at no of blocks left: " + nrOfBlocksLeft.ToString("x4");
                if (evId > -1)
                {
                    exceptionMessage += " evid: " + evId.ToString("x4");
                }

                throw new CalrevelParsingException(exceptionMessage, ex);
            }
        }

        /// <summary>
        /// Parses the overview-section within the mpq file.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <returns>An MPQ object filled with the data</returns>
        public static MPQ ParseOverView(Stream inputStream)
        {
            // CloseInput false keeps the stream open for the rewind in ParseMPQFile.
            // CheckCharacters false lets characters outside XML's allowed range through instead of
            // failing.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CloseInput = false;
            settings.CheckCharacters = false;
            XmlReader reader = XmlTextReader.Create(inputStream, settings);
            MPQ retVal = new MPQ();

            // Expect "mpq2"
            try
            {
                // A stream that doesn't start with an mpq2 element gives an empty MPQ whose
                // HasOverview is not set here.
                reader.ReadStartElement("mpq2");
            }
            catch
            {
                return retVal;
            }

            bool overviewEnded = false;

            retVal.HasOverview = true;

            // Read everything untill we find the end of the mpq2 overview section.
            while (!overviewEnded && reader.Read())
            {
                // Each known element is read with ReadElementString, which also moves past its end
                // tag. Whitespace and text nodes have an empty Name and fall into the empty case.
                switch (reader.Name.ToString())
                {
                    case "model":
                        retVal.PQModel = reader.ReadElementString();
                        break;
                    case "SN":
                        retVal.SerialNumber = reader.ReadElementString();
                        break;
                    case "NrOfSags":
                        // The counts accept plain decimal ints or the form Parser.SpcAFToDouble
                        // reads, and -1 marks a value neither of them parses.
                        retVal.NoOfSags = ParseOverviewIntsWithBackCompatibility(reader.ReadElementString());
                        break;
                    case "NrOfSwells":
                        retVal.NoOfSwells = ParseOverviewIntsWithBackCompatibility(reader.ReadElementString());
                        break;
                    case "NrOfTransients":
                        retVal.NoOfTransients = ParseOverviewIntsWithBackCompatibility(reader.ReadElementString());
                        break;
                    case "NrOfShortInt":
                        retVal.NoOfShortInterrupts = ParseOverviewIntsWithBackCompatibility(reader.ReadElementString());
                        break;
                    case "NrOfLongInt":
                        retVal.NoOfLongInterrupts = ParseOverviewIntsWithBackCompatibility(reader.ReadElementString());
                        break;
                    case "DSPVersion":
                        // Dots are removed, so "1.2.3" becomes "123". The line pass may overwrite
                        // Version later from the event text.
                        retVal.Version = reader.ReadElementString().Replace(".", string.Empty);
                        break;
                    case "EVENT_COMMENTS":
                        bool readEventNames = false;
                        // Walks nodes up to the EVENT_COMMENTS end tag. Each named child is an
                        // element that ReadEventComment consumes.
                        while (!readEventNames && reader.Read())
                        {
                            // Break out if we found the end of the event-names-section.
                            if (reader.Name.Equals("EVENT_COMMENTS"))
                            {
                                readEventNames = true;
                            }
                            else if (!reader.Name.Equals(string.Empty))
                            {
                                ReadEventComment(retVal, reader);
                            }
                        }

                        break;
                    case "LTD_COMMENTS":
                        bool readLtdNames = false;
                        // Same walk as for event comments, ending at the LTD_COMMENTS end tag.
                        while (!readLtdNames && reader.Read())
                        {
                            // Break out if we found the end of the LTD-names-section.
                            if (reader.Name.Equals("LTD_COMMENTS"))
                            {
                                readLtdNames = true;
                            }
                            else if (!reader.Name.Equals(string.Empty))
                            {
                                ReadLtdComment(retVal, reader);
                            }
                        }

                        break;
                    case "mpq2":
                        // Reached at the mpq2 end tag. The stream is left wherever the reader's
                        // buffering put it, which is why ParseMPQFile rewinds.
                        overviewEnded = true;
                        break;
                    case "": // Empty
                        break;
                    // Not consumed, so their text node and end tag come back as later nodes. These
                    // hit the empty case and this case again, which both do nothing.
                    case "NrOfPassedReports": // Do nothing
                        break;
                    case "NrOfFailedReports": // Do nothing
                        break;
                    default: // Do nothing
                        // Unknown elements are consumed whole so their contents aren't mistaken
                        // for overview fields.
                        reader.ReadElementString();
                        break;
                }
            }

            return retVal;
        }

        private static void ReadEventComment(MPQ mpq, XmlReader reader)
        {
            // Element names are a two-char prefix followed by a hex event id, the shape
            // WriteEventComments produces. For example, "C_001a" gives 26. Names that don't fit
            // are dropped without an error.
            string evIdStr = reader.Name.Substring(2);
            try
            {
                int evId = int.Parse(evIdStr, NumberStyles.HexNumber);
                string comment = reader.ReadElementContentAsString();
                // Comments are stored unescaped and are escaped again by
                // Parser.StringToAsciiWithEscape when saved.
                comment = Parser.AsciiWithEscapeToString(comment);

                mpq.EventComments.Add(evId, comment);
            }
            catch
            {
            }
        }

        private static void ReadLtdComment(MPQ mpq, XmlReader reader)
        {
            // Store the LTD names.    
            string ltdEventTypeStr = reader.Name;
            try
            {
                // The element name itself, not its text, is the key, so each LTD type keeps one
                // name.
                string name = reader.ReadElementContentAsString();
                name = Parser.AsciiWithEscapeToString(name);

                mpq.LongTimeDataComments.Add(ltdEventTypeStr, name);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves the specified ZalraNo.MPQ object to the owerwiev.
        /// </summary>
        /// <param name="mpq">The MPQ object.</param>
        /// <param name="file">The file.</param>
        public static void SaveOverview(MPQ mpq, string file)
        {
            // Writes back to the same path. The whole old file is read into memory before the path
            // is reopened for writing.
            SaveOverview(mpq, file, file);
        }

        /// <summary>
        /// Saves the specified ZalraNo.MPQ object to the owerwiev.
        /// </summary>
        /// <param name="mpq">The MPQ object.</param>
        /// <param name="oldFile">The old file.</param>
        /// <param name="newFile">The new file.</param>
        public static void SaveOverview(MPQ mpq, string oldFile, string newFile)
        {
            try
            {
                using (MemoryStream tempMState = new MemoryStream())
                {
                    using (FileStream tMpq = new FileStream(oldFile, FileMode.Open, FileAccess.Read))
                    {
                        // DumpStream copies char by char through a StreamReader, so the bytes come
                        // out unchanged only when the encoding maps bytes to chars one to one.
                        DumpStream(tMpq, tempMState);
                    }

                    tempMState.Seek(0, SeekOrigin.Begin);

                    // Store the current overview section in an XmlReader
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.CloseInput = false;
                    settings.CheckCharacters = false;

                    // Our subsection-writer
                    XmlWriterSettings set = new XmlWriterSettings();
                    set.CloseOutput = false;
                    set.OmitXmlDeclaration = true;

                    // Expect "mpq2"
                    bool readOldOverview = true;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (XmlReader reader = XmlTextReader.Create(tempMState, settings))
                        {
                            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(ms, set))
                            {
                                try
                                {
                                    reader.ReadStartElement("mpq2");
                                }
                                catch
                                {
                                    // The old overview is broken.
                                    readOldOverview = false;
                                    // The old overview can't be read, so the stream is rewound and
                                    // the copy below keeps the entire old file after the new
                                    // overview.
                                    tempMState.Seek(0, SeekOrigin.Begin);
                                }

                                // The new overview is built in ms first and later written ahead of
                                // the copied file body.
                                xmlWriter.WriteStartElement("mpq2");
                                xmlWriter.WriteRaw(Environment.NewLine);

                                // Copy everything from original untill we find the end of the mpq2 overview section.
                                bool overviewEnded = false;
                                if (readOldOverview)
                                {
                                    while (!overviewEnded && reader.Read())
                                    {
                                        // The fresh comment sections are written at the old mpq2
                                        // end tag, so they always come last in the rewritten
                                        // overview.
                                        if (reader.Name.Equals("mpq2"))
                                        {
                                            overviewEnded = true;

                                            // This part will only be read once - we write our new names-sections here.
                                            WriteEventComments(mpq, xmlWriter);

                                            WriteLtdComments(mpq, xmlWriter);
                                        }
                                        else if (!reader.Name.Equals(string.Empty))
                                        {
                                            // Change the eventnames-section to our new eventnames.
                                            if (reader.Name.Equals("EVENT_COMMENTS"))
                                            {
                                                // The old event comment section is passed over
                                                // without copying, because mpq's current comments
                                                // replace it at the end.
                                                bool eventNamesOverOld = false;
                                                while (!eventNamesOverOld && reader.Read())
                                                {
                                                    // Break out if we found the end of the old event-names-section.
                                                    if (reader.Name.Equals("EVENT_COMMENTS"))
                                                    {
                                                        eventNamesOverOld = true;
                                                    }
                                                }
                                            }

                                            // Change the LTD comment-section to our new comments.
                                            else if (reader.Name.Equals("LTD_COMMENTS"))
                                            {
                                                bool ltdNamesOverOld = false;
                                                while (!ltdNamesOverOld && reader.Read())
                                                {
                                                    // Break out if we found the end of the LTD-names-section.
                                                    if (reader.Name.Equals("LTD_COMMENTS"))
                                                    {
                                                        ltdNamesOverOld = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Copy everything else.
                                                xmlWriter.WriteRaw("\t");
                                                // Other elements are copied as name and text only,
                                                // so any attributes or nested elements inside them
                                                // are not kept.
                                                xmlWriter.WriteElementString(reader.Name, reader.ReadElementContentAsString());
                                                xmlWriter.WriteRaw(Environment.NewLine);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // No usable overview existed, so the new one holds only the
                                    // two comment sections.
                                    WriteEventComments(mpq, xmlWriter);
                                    WriteLtdComments(mpq, xmlWriter);
                                }

                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteRaw(Environment.NewLine);
                            }
                        }

                        // Both streams are rewound: ms holds the new overview and tempMState holds
                        // the full old file.
                        ms.Seek(0, SeekOrigin.Begin);
                        tempMState.Seek(0, SeekOrigin.Begin);
                        // FileMode.Create truncates newFile. This works even when newFile is
                        // oldFile, because the old content already sits in tempMState.
                        using (FileStream nMpq = new FileStream(newFile, FileMode.Create, FileAccess.Write))
                        {
                            DumpStream(ms, nMpq);
                            using (StreamReader strReader = new StreamReader(tempMState, Parser.GetEncoding()))
                            {
                                // Hack for some old Shc4 tde-files
                                if (strReader.Peek().Equals('<'))
                                {
                                    // Skips the old overview in the buffered copy so that only the
                                    // part after "</mpq2" is appended.
                                    do
                                    {
                                    }
                                    while (!strReader.ReadLine().Trim().StartsWith("</mpq2"));
                                }

                                while (!strReader.EndOfStream)
                                {
                                    // Copies the rest of the old file one char per byte, right
                                    // after the new overview.
                                    nMpq.WriteByte((byte)strReader.Read());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void DumpStream(Stream input, Stream output)
        {
            // Add the non changed parts to their new locations.
            System.IO.StreamReader str = new StreamReader(input, Parser.GetEncoding());
            // Every remaining char of input is written as one byte. The StreamReader isn't
            // disposed, so input stays open for the caller.
            while (!str.EndOfStream)
            {
                output.WriteByte((byte)str.Read());
            }
        }

        /// <summary>
        /// Writes the long time data comments.
        /// </summary>
        /// <param name="mpq">The mpq.</param>
        /// <param name="xmlWriter">The xml writer.</param>
        private static void WriteLtdComments(MPQ mpq, XmlWriter xmlWriter)
        {
            // Writes a tab-indented LTD_COMMENTS element with one child per key, using each key as
            // the element name. ReadLtdComment reads this shape back.
            xmlWriter.WriteRaw("\t");
            xmlWriter.WriteStartElement("LTD_COMMENTS");
            xmlWriter.WriteRaw(Environment.NewLine);
            foreach (string ltdType in mpq.LongTimeDataComments.Keys)
            {
                xmlWriter.WriteRaw("\t\t");
                xmlWriter.WriteElementString(ltdType, Parser.StringToAsciiWithEscape(mpq.LongTimeDataComments[ltdType]));
                xmlWriter.WriteRaw(Environment.NewLine);
            }

            xmlWriter.WriteRaw("\t");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteRaw(Environment.NewLine);
        }

        /// <summary>
        /// Writes the event comments.
        /// </summary>
        /// <param name="mpq">The mpq.</param>
        /// <param name="xmlWriter">The xml writer.</param>
        private static void WriteEventComments(MPQ mpq, XmlWriter xmlWriter)
        {
            xmlWriter.WriteRaw("\t");
            xmlWriter.WriteStartElement("EVENT_COMMENTS");
            xmlWriter.WriteRaw(Environment.NewLine);
            foreach (int evId in mpq.EventComments.Keys)
            {
                xmlWriter.WriteRaw("\t\t");
                // The element name is "C_" plus the id as four lowercase hex digits, so id 26
                // becomes "C_001a". ReadEventComment parses everything after the first two chars
                // back to the id.
                xmlWriter.WriteElementString("C_" + evId.ToString("x4"), Parser.StringToAsciiWithEscape(mpq.EventComments[evId]));
                xmlWriter.WriteRaw(Environment.NewLine);
            }

            xmlWriter.WriteRaw("\t");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteRaw(Environment.NewLine);
        }

        private static void CheckDeclaredLength(StreamReader streamReader, long length)
        {
            // Compares against the whole stream length, not the bytes still unread, so only
            // lengths larger than the file itself are rejected.
            if (length > streamReader.BaseStream.Length)
            {
                throw new CalrevelParsingException("Declared data length exceeds the file size");
            }
        }

        private static int ParseOverviewIntsWithBackCompatibility(string value)
        {
            try
            {
                // Decimal ints are tried first, then the Parser.SpcAFToDouble form truncated
                // toward zero, and -1 is returned when both fail.
                return int.Parse(value);
            }
            catch
            {
            }

            try
            {
                return (int)Parser.SpcAFToDouble(value);
            }
            catch
            {
            }

            return -1;
        }

        private static bool SomethingIsFishy(MPQ mpq, int evId, string dataType)
        {
            // For an id with duplicate headers, the first data block still goes through because
            // nothing is stored yet. Later blocks for that id are skipped.
            if (mpq.RecordedEventDataCollection.ContainsKey(evId) || mpq.Reports.ContainsKey(evId))
            {
                if (mpq.EventIdsDuplicateHeaderIds.Contains(evId))
                {
                    return true;
                }
            }

            // Ids without a header aren't checked here. ParseRecordedData skips their data because
            // ev is null.
            if (mpq.Events.ContainsKey(evId) && DontMatch(mpq.Events[evId], dataType))
            {
                return true;
            }

            return false;
        }

        private static bool DontMatch(Event ev, string dataType)
        {
            // Report events must come with data type "14", and any other event must not use it.
            // Either mismatch marks the block for skipping.
            if (ev.IsReport && !dataType.Equals("14"))
            {
                return true;
            }
            else if (!ev.IsReport && dataType.Equals("14"))
            {
                return true;
            }

            return false;
        }
    }
}
