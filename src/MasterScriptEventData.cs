/*
 * Loads scripted event data as a three-level tree: an event id owns timings, and each timing owns
 * an ordered list of condition-and-action commands. LoadBinary skips a leading int and supports
 * three layouts. Versions 1 and 2 store one flat row per command, tagged with its event id and
 * timing byte, so their readers group rows through nested dictionaries and then sort timings and
 * events by id. Version 3 stores the tree directly with counts and keeps file order. GetById finds
 * an event, and GetByTiming on that event finds the timing's commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// One command row: a condition made of a type, two arguments, a comparison operator and a
    /// value, plus a logical operator and label. It also holds an action given by executeType with
    /// up to five integer values. The version 1 reader never reads conditionArg2, so it stays 0
    /// there.
    /// </summary>
    public class ScriptEventTimingCommandData
    {
        public int label;

        public ScriptEventLogicalOperator logicalOperator;
        public ScriptEventConditionType conditionType;
        public int conditionArg1;
        public int conditionArg2;
        public ScriptEventComparisonOperator compOperator;
        public int compValue;

        public ScriptEventExecuteType executeType;
        public int executeValue1;
        public int executeValue2;
        public int executeValue3;
        public int executeValue4;
        public int executeValue5;

        public ScriptEventTimingCommandData()
        {

        }
    }

    /// <summary>
    /// The timing id holds the ScriptEventTiming value as an int, which is what GetByTiming
    /// searches for.
    /// </summary>
    public class ScriptEventTimingData : IdData
    {
        public ScriptEventTimingCommandData[] commands;

        public ScriptEventTimingData()
        {

        }
    }

    public class ScriptEventData : IdData
    {
        public ScriptEventTimingData[] timings;

        public ScriptEventData()
        {

        }


        /// <summary>
        /// The enum is cast to int and passed with timings to MasterHelper.BinarySearch. The
        /// version 1 and 2 readers sort timings by id before storing them, while the version 3
        /// reader keeps the order in which timings appear in the data.
        /// </summary>
        public ScriptEventTimingData GetByTiming(ScriptEventTiming timing)
        {
            return MasterHelper.BinarySearch((int)timing, timings);
        }
    }

    public class MasterScriptEventData
    {
        public ScriptEventData[] records;

        public bool Load(UnityEngine.Object res)
        {
            TextAsset textAsset = res as TextAsset;

            if (textAsset == null)
            {
                Unload();

                return false;
            }

            return LoadBinary(textAsset.bytes);
        }


        public bool LoadBinary(byte[] data)
        {
            ByteArrayInputStream stream = new ByteArrayInputStream(data);

            stream.ReadInt();

            int version = stream.ReadInt();

            // Each version changes the layout of a command, so data must go through the reader
            // that matches its header.
            switch (version)
            {
                case 1:
                    LoadForVersion1(stream, out records);
                    break;

                case 2:
                    LoadForVersion2(stream, out records);
                    break;

                case 3:
                    LoadForVersion3(stream, out records);
                    break;

                default:
                    Unload();
                    return false;
            }
            return true;
        }


        public void Unload()
        {
            records = new ScriptEventData[] { };
        }


        public ScriptEventData GetById(int id)
        {
            return MasterHelper.BinarySearch<ScriptEventData>(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out ScriptEventData[] records)
        {
            int size = stream.ReadInt();

            // The outer key is the event id and the inner key is the timing byte. Command lists
            // keep row order, so the commands of one timing stay in the order of their rows even
            // when rows of other events are interleaved.
            Dictionary<int, Dictionary<int, List<ScriptEventTimingCommandData>>> recordsDictionary = new Dictionary<int, Dictionary<int, List<ScriptEventTimingCommandData>>>();

            for (int i=0; i < size; i++)
            {
                // Example: rows (event 5, timing 2), (event 3, timing 1), (event 5, timing 1) give
                // event 5 two timings with one command each and event 3 one timing. After the
                // sorts below, events are ordered 3, 5 and event 5's timings are ordered 1, 2.
                int id = stream.ReadInt();

                Dictionary<int, List<ScriptEventTimingCommandData>> dataDictionary;

                if (!recordsDictionary.TryGetValue(id, out dataDictionary))
                {
                    dataDictionary = new Dictionary<int, List<ScriptEventTimingCommandData>>();

                    recordsDictionary.Add(id, dataDictionary);
                }

                // The timing id is a single byte in this layout, while version 3 reads it as a
                // short.
                int timingId = stream.ReadByte();

                List<ScriptEventTimingCommandData> commands;

                if (!dataDictionary.TryGetValue(timingId, out commands))
                {
                    commands = new List<ScriptEventTimingCommandData>();

                    dataDictionary.Add(timingId, commands);
                }


                ScriptEventTimingCommandData commandData = new ScriptEventTimingCommandData();

                // Each row is read in this order: label, logical operator and condition type as
                // bytes, then conditionArg1, the comparison operator byte, compValue and the
                // execute type byte, then five execute values as ints.
                commandData.label = stream.ReadByte();
                commandData.logicalOperator = (ScriptEventLogicalOperator)stream.ReadByte();
                commandData.conditionType = (ScriptEventConditionType)stream.ReadByte();
                commandData.conditionArg1 = stream.ReadInt();
                commandData.compOperator = (ScriptEventComparisonOperator)stream.ReadByte();
                commandData.compValue = stream.ReadInt();
                commandData.executeType = (ScriptEventExecuteType)stream.ReadByte();
                commandData.executeValue1 = stream.ReadInt();
                commandData.executeValue2 = stream.ReadInt();
                commandData.executeValue3 = stream.ReadInt();
                commandData.executeValue4 = stream.ReadInt();
                commandData.executeValue5 = stream.ReadInt();

                commands.Add(commandData);
            }

            // Events come out in dictionary enumeration order, so they are sorted by id below
            // because GetById searches by id.
            ScriptEventData[] recordsInternal = new ScriptEventData[recordsDictionary.Count];
            int index = 0;

            // Each event's inner dictionary becomes an array of timings, and each command list
            // becomes an array through ToArray.
            foreach (KeyValuePair<int, Dictionary<int, List<ScriptEventTimingCommandData>>> item in recordsDictionary)
            {
                Dictionary<int, List<ScriptEventTimingCommandData>> dataDictionary = item.Value;

                ScriptEventData data = new ScriptEventData();

                data.id = item.Key;
                data.timings = new ScriptEventTimingData[dataDictionary.Count];

                int timingIndex = 0;

                foreach (KeyValuePair<int, List<ScriptEventTimingCommandData>> cItem in dataDictionary)
                {
                    ScriptEventTimingData timingData = new ScriptEventTimingData();

                    // The dictionary key, the timing byte, becomes the timing id.
                    timingData.id = cItem.Key;
                    timingData.commands = cItem.Value.ToArray();

                    data.timings[timingIndex++] = timingData;
                }

                // Timing ids come from one byte, so subtracting them stays small; events are
                // compared with CompareTo because their ids are full ints.
                SortHelper.Sort(data.timings, 0, data.timings.Length, (ScriptEventTimingData lhs, ScriptEventTimingData rhs) =>
                {
                    return lhs.id - rhs.id;
                });

                recordsInternal[index++] = data;
            }
            SortHelper.Sort(recordsInternal, 0, recordsInternal.Length, (ScriptEventData lhs, ScriptEventData rhs) =>
            {
                return lhs.id.CompareTo(rhs.id);
            });
            records = recordsInternal;
        }


        /// <summary>
        /// Does the same grouping and sorting as version 1; the only layout difference is
        /// conditionArg2, read as an int right after conditionArg1.
        /// </summary>
        private static void LoadForVersion2(ByteArrayInputStream stream, out ScriptEventData[] records)
        {
            int size = stream.ReadInt();

            Dictionary<int, Dictionary<int, List<ScriptEventTimingCommandData>>> recordsDictionary = new Dictionary<int, Dictionary<int, List<ScriptEventTimingCommandData>>>();

            for (int i=0; i<size;i++)
            {
                int id = stream.ReadInt();

                Dictionary<int, List<ScriptEventTimingCommandData>> dataDictionary;

                if (!recordsDictionary.TryGetValue(id, out dataDictionary))
                {
                    dataDictionary = new Dictionary<int, List<ScriptEventTimingCommandData>>();

                    recordsDictionary.Add(id, dataDictionary);
                }

                int timingId = stream.ReadByte();

                List<ScriptEventTimingCommandData> commands;
                if (!dataDictionary.TryGetValue(timingId, out commands))
                {
                    commands = new List<ScriptEventTimingCommandData>();

                    dataDictionary.Add(timingId, commands);
                }

                ScriptEventTimingCommandData commandData = new ScriptEventTimingCommandData();

                commandData.label = stream.ReadByte();
                commandData.logicalOperator = (ScriptEventLogicalOperator)stream.ReadByte();
                commandData.conditionType = (ScriptEventConditionType)stream.ReadByte();
                commandData.conditionArg1 = stream.ReadInt();
                // This is the int that version 1 lacks, and every later field of the row follows
                // it.
                commandData.conditionArg2 = stream.ReadInt();
                commandData.compOperator = (ScriptEventComparisonOperator)stream.ReadByte();
                commandData.compValue = stream.ReadInt();
                commandData.executeType = (ScriptEventExecuteType)stream.ReadByte();
                commandData.executeValue1 = stream.ReadInt();
                commandData.executeValue2 = stream.ReadInt();
                commandData.executeValue3 = stream.ReadInt();
                commandData.executeValue4 = stream.ReadInt();
                commandData.executeValue5 = stream.ReadInt();

                commands.Add(commandData);
            }

            ScriptEventData[] recordsInternal = new ScriptEventData[recordsDictionary.Count];
            int index = 0;

            foreach (KeyValuePair<int, Dictionary<int, List<ScriptEventTimingCommandData>>> item in recordsDictionary)
            {
                Dictionary<int, List<ScriptEventTimingCommandData>> dataDictionary = item.Value;

                ScriptEventData data = new ScriptEventData();

                data.id = item.Key;
                data.timings = new ScriptEventTimingData[dataDictionary.Count];

                int timingIndex = 0;

                foreach (KeyValuePair<int, List<ScriptEventTimingCommandData>> cItem in dataDictionary)
                {
                    ScriptEventTimingData timingData = new ScriptEventTimingData();

                    timingData.id = cItem.Key;
                    timingData.commands = cItem.Value.ToArray();

                    data.timings[timingIndex++] = timingData;
                }

                SortHelper.Sort(data.timings, 0, data.timings.Length, (ScriptEventTimingData lhs, ScriptEventTimingData rhs) =>
                {
                    return lhs.id - rhs.id;
                });

                recordsInternal[index++] = data;
            }
            SortHelper.Sort(recordsInternal, 0, recordsInternal.Length, (ScriptEventData lhs, ScriptEventData rhs) =>
            {
                return lhs.id.CompareTo(rhs.id);
            });
            records = recordsInternal;
        }


        //타이밍 커멘드에 conditionType, executeType의 바이트를 short로 변경한 버전
        private static void LoadForVersion3(ByteArrayInputStream stream, out ScriptEventData[] records)
        {
            // Unlike versions 1 and 2, rows are not grouped. Each event lists its timings with a
            // count, and each timing lists its commands with a count. If an event id repeats, the
            // repeats become separate records rather than being merged.
            int size = stream.ReadInt();

            ScriptEventData[] recordsInternal = new ScriptEventData[size];

            for (int i=0; i<recordsInternal.Length;i++)
            {
                ScriptEventData data = new ScriptEventData();

                data.id = stream.ReadInt();

                int timingSize = stream.ReadInt();

                data.timings = new ScriptEventTimingData[timingSize];

                for (int j=0; j<data.timings.Length;j++)
                {
                    ScriptEventTimingData timingData = new ScriptEventTimingData();

                    // The timing id is read as a short here instead of a byte.
                    timingData.id = stream.ReadShort();

                    int commandSize = stream.ReadInt();

                    timingData.commands = new ScriptEventTimingCommandData[commandSize];

                    for (int k=0; k < timingData.commands.Length;k++)
                    {
                        ScriptEventTimingCommandData commandData = new ScriptEventTimingCommandData();

                        commandData.label = stream.ReadByte();
                        commandData.logicalOperator = (ScriptEventLogicalOperator)stream.ReadByte();
                        commandData.conditionType = (ScriptEventConditionType)stream.ReadShort();
                        commandData.conditionArg1 = stream.ReadInt();
                        commandData.conditionArg2 = stream.ReadInt();
                        commandData.compOperator = (ScriptEventComparisonOperator)stream.ReadByte();
                        commandData.compValue = stream.ReadInt();
                        commandData.executeType = (ScriptEventExecuteType)stream.ReadShort();
                        commandData.executeValue1 = stream.ReadInt();
                        commandData.executeValue2 = stream.ReadInt();
                        commandData.executeValue3 = stream.ReadInt();
                        commandData.executeValue4 = stream.ReadInt();
                        commandData.executeValue5 = stream.ReadInt();

                        timingData.commands[k] = commandData;
                    }
                    data.timings[j] = timingData;
                }
                recordsInternal[i] = data;
            }
            // Events and timings are stored in file order, without the id sorts that versions 1
            // and 2 apply.
            records = recordsInternal;
        }
    }
}
