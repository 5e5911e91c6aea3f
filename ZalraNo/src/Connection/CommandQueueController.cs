/*
 * Runs device commands one at a time on a background thread over a port wrapper. Callers enqueue
 * Hashtable entries holding a command name, a delay in milliseconds and an argument. CheckQueue
 * dequeues each entry under a lock on the queue, raises CommandBegin, waits out the delay, sends a
 * request built from the meter's serial number plus a command code, checks the reply and raises
 * CommandCompleted. A supervisor thread polls the queue's AbortOperation flag every 250 ms; when
 * the flag is set, it clears the queue and aborts the connection. An OPEN entry must run before
 * any command that touches the port, because OPEN is where the wrapper gets created.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Globalization;

using ZalraNo.Model;


namespace ZalraNo.Connection
{
	/// <summary>
	/// Owns the command queue, the two worker threads and the port wrapper. Results reach callers
	/// only through the CommandBegin, CommandCompleted and PercentDownloaded events, never through
	/// return values.
	/// </summary>
	public class CommandQueueController
	{
		/// <summary>
		/// Keys inside each queue-entry Hashtable. ARGUMENT is either a MeterInfoModel or a nested
		/// Hashtable whose ARGUMENT_0/1/2 keys hold a string, a MeterInfoModel and an optional
		/// extra string.
		/// </summary>
		public const String PQ_QUEUE_ENTRY_COMMAND = "COMMAND";
		public const String PQ_QUEUE_ENTRY_WAIT_TIME = "WAIT_TIME";
		public const String PQ_QUEUE_ENTRY_ARGUMENT = "ARGUMENT";
		public const String PQ_QUEUE_ENTRY_SUBARGUMENT_0 = "ARGUMENT_0";
		public const String PQ_QUEUE_ENTRY_SUBARGUMENT_1 = "ARGUMENT_1";
		public const String PQ_QUEUE_ENTRY_SUBARGUMENT_2 = "ARGUMENT_2";
		/// <summary>
		/// Command names matched by the switch in CheckQueue. The F1x and I_x values are also sent
		/// to the device as written, after the serial number, by DownloadData.
		/// </summary>
		public const String PQ_QUEUE_COMMAND_ABORT_OPERATION = "ABORT_OPERATION";
		public const String PQ_QUEUE_COMMAND_80 = "80_COMMAND";
		public const String PQ_QUEUE_COMMAND_J0 = "J0_COMMAND";
		public const String PQ_QUEUE_COMMAND_E0 = "E0_COMMAND";
		public const String PQ_QUEUE_COMMAND_D0 = "D0_COMMAND";
		public const String PQ_QUEUE_COMMAND_G0 = "G0_COMMAND";
		public const String PQ_QUEUE_COMMAND_LG = "LG_COMMAND";
		public const String PQ_QUEUE_COMMAND_ENABLE_CL = "CL_PORT_ENABLE_COMMAND";
		public const String PQ_QUEUE_COMMAND_DISABLE_CL = "CL_PORT_DISABLE_COMMAND";
		public const String PQ_QUEUE_COMMAND_SET_MODEM_BAUD_Z = "SET_PC_PORT_BAUD_RATE_COMMAND";  //  Whoops, everything is backwards from what was intended.
		public const String PQ_QUEUE_COMMAND_SET_PC_BAUD_Y = "SET_MODEM_PORT_BAUD_RATE_COMMAND";  // I intended to use Y to change the PC port and Z to change the modem port.  Too late to change now.
		public const String PQ_QUEUE_COMMAND_KG = "KG_COMMAND";
		public const String PQ_QUEUE_COMMAND_VERSION = "GET_VERSION";
		public const String PQ_QUEUE_COMMAND_BOARD_TEMP = "BOARD_TEMP";
		public const String PQ_QUEUE_COMMAND_OPEN = "OPEN";
		public const String PQ_QUEUE_COMMAND_CLOSE_PORT = "CLOSE";
		public const String PQ_QUEUE_COMMAND_LOGIN = "LOGIN";
		public const String PQ_QUEUE_COMMAND_LOGOUT = "LOGOUT";
		public const String PQ_QUEUE_COMMAND_F10 = "F10";
		public const String PQ_QUEUE_COMMAND_F11 = "F11";
		public const String PQ_QUEUE_COMMAND_F12 = "F12";
		public const String PQ_QUEUE_COMMAND_F13 = "F13";
		public const String PQ_QUEUE_COMMAND_F14 = "F14";
		public const String PQ_QUEUE_COMMAND_I_0 = "I_0";
		public const String PQ_QUEUE_COMMAND_I_1 = "I_1";
		public const String PQ_QUEUE_COMMAND_I_2 = "I_2";
		public const String PQ_QUEUE_COMMAND_I_3 = "I_3";
		public const String PQ_QUEUE_COMMAND_I_4 = "I_4";
		public const String PQ_QUEUE_COMMAND_LESS_THAN = "<5_COMMAND";
		public const String PQ_QUEUE_COMMAND_EQUALS = "=4_COMMAND";
		public const String PQ_QUEUE_COMMAND_LOCK_QUEUE = "LOCK_QUEUE";

		/// <summary>
		/// Result codes placed in the Message or Attachment of CommandCompletedEventArgs. Which of
		/// the two fields gets the code varies from path to path.
		/// </summary>
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_NO_ERRORS = "NO ERRORS";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING = "DATA_MISSING";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_NO_OPEN_PORT = "NO_OPEN_PORT";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED = "COMMAND_FAILED";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_OPEN_FILE = "CANNOT_OPEN_FILE";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_FILE_DOES_NOT_EXIST = "FILE_DOES_NOT_EXIST";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_WRITE_TO_FILE = "CANNOT_WRITE_TO_FILE";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_EXCEPTION = "EXCEPTION";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_ILLEGAL_COMMAND = "ILLEGAL_COMMAND";
		public const String PQ_QUEUE_COMMAND_ERROR_CODES_OPERATION_ABORTED = "OPERATION_ABORTED";

		/// <summary>
		/// Set by StartCueueThreads and aborted by StopCueueThreads, so Stop must not be called
		/// before Start.
		/// </summary>
		private Thread m_CommandThread;
		private Thread m_QueueSupervisor;

		/// <summary>
		/// Serves both as the FIFO of pending entries and as the Monitor lock object that guards
		/// it. It also carries the AbortOperation flag shared by both threads.
		/// </summary>
		private CommandQueue m_CommandQueue = new CommandQueue();
		/// <summary>
		/// Null until an OPEN command runs. Before that, every other command hits a
		/// NullReferenceException, which CheckQueue reports as NO_OPEN_PORT.
		/// </summary>
		private IMCOM_PortWrapperInterface COMInterface;
		private object m_CommandSemaphore = new object();

		/// <summary>
		/// Entry that CheckQueue looks for with Contains. If the queue holds it, the whole queue is
		/// cleared instead of running the next command.
		/// </summary>
		private Hashtable m_AbortCommandQueueEntry = new Hashtable();

		public event QueuePercentEventHandler PercentDownloaded;
		public delegate void QueuePercentEventHandler(object sender, PercentEventArgs ecea);
		public event CommandCompletedEventHandler CommandCompleted;
		public delegate void CommandCompletedEventHandler(object sender, CommandCompletedEventArgs ecea);
		public event CommandBeginEventHandler CommandBegin;
		public delegate void CommandBeginEventHandler(object sender, CommandCompletedEventArgs ecea);


		public CommandQueueController()
		{
			// The abort entry carries an empty argument and no WAIT_TIME key, so CheckQueue never
			// tries to unbox a wait time from it.
			m_AbortCommandQueueEntry.Add(PQ_QUEUE_ENTRY_COMMAND, PQ_QUEUE_COMMAND_ABORT_OPERATION);
			m_AbortCommandQueueEntry.Add(PQ_QUEUE_ENTRY_ARGUMENT, "");
		}

		/// <summary>
		/// Sets the flag that both the supervisor (250 ms poll) and the pre-execution wait loop
		/// (100 ms steps) watch. The one-second sleep gives both of them time to see the flag
		/// before the caller continues.
		/// </summary>
		public void AbortOperation()
		{
			this.m_CommandQueue.AbortOperation = true;
			Thread.Sleep(1000);
		}

		/// <summary>
		/// Start order does not matter: both threads only communicate through m_CommandQueue and
		/// its lock.
		/// </summary>
		public void StartCueueThreads()
		{
			this.m_CommandThread = new Thread(CheckQueue);
			this.m_CommandThread.Start();
			this.m_QueueSupervisor = new Thread(QueueSupervisorMethod);
			this.m_QueueSupervisor.Start();
		}

		/// <summary>
		/// Runs forever, until StopCueueThreads aborts it. It takes the queue lock on every pass,
		/// so an abort request is handled within about 250 ms.
		/// </summary>
		public void QueueSupervisorMethod()
		{
			while (true)
			{
				CommandCompletedEventArgs ret = new CommandCompletedEventArgs();
				// The lock is held for the whole abort: queued entries are dropped and the
				// connection is aborted before any enqueue from another thread can slip in.
				Monitor.Enter(this.m_CommandQueue);
				if (this.m_CommandQueue.AbortOperation)
				{
					try
					{
						// Resetting the flag here is the only place it is cleared. The wait loop
						// in CheckQueue only reads it.
						this.m_CommandQueue.AbortOperation = false;
						this.m_CommandQueue.Clear();
						ret.Method = PQ_QUEUE_COMMAND_ABORT_OPERATION;
						ret.Success = true;
						// With no port opened yet, COMInterface is null. The exception lands in
						// the catch, and the abort is reported with Success false.
						this.COMInterface.AbortConnection(true);
					}
					catch (Exception eb)
					{
						ret.Exception = eb;
						ret.Success = false;
					}
					// Handlers run while the queue lock is still held, so other threads calling
					// EnqueueCommand, GetCount or CommandAlreadyInQueue block until the handlers
					// return.
					this.OnEventCompleted(ret);
				}
				Monitor.Exit(this.m_CommandQueue);
				Thread.Sleep(250);
			}
		}

		/// <summary>
		/// Thread.Abort raises ThreadAbortException inside each thread. CheckQueue's outer catch
		/// swallows it and its loop ends.
		/// </summary>
		public void StopCueueThreads()
		{
			this.m_CommandThread.Abort();
			this.m_QueueSupervisor.Abort();
		}

		/// <summary>
		/// Linear scan of pending entries by COMMAND name. It does not see the entry currently
		/// being executed, because CheckQueue dequeues before running. Any exception during the
		/// scan yields false.
		/// </summary>
		public Boolean CommandAlreadyInQueue(String command)
		{
			Hashtable commHT;
			Boolean check = false;
			try
			{
				Monitor.Enter(this.m_CommandQueue);
				IEnumerator myEnumerator = this.m_CommandQueue.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					commHT = (Hashtable)myEnumerator.Current;
					// Both sides are typed String, so == compares by value rather than by
					// reference.
					if ((String)commHT[PQ_QUEUE_ENTRY_COMMAND] == command)
					{
						check = true;
						break;
					}
				}
				Monitor.Exit(this.m_CommandQueue);
			}
			catch
			{
				check = false;
			}
			return (check);
		}

		/// <summary>
		/// Reads the count under the lock. The value can be stale as soon as the lock is released.
		/// </summary>
		public int GetCount()
		{
			Monitor.Enter(this.m_CommandQueue);
			int ret = m_CommandQueue.Count;
			Monitor.Exit(this.m_CommandQueue);
			return(ret);
		}

		/// <summary>
		/// Queues with no delay. The return value is always true; failures surface only as
		/// exceptions.
		/// </summary>
		public Boolean EnqueueCommand(String command, Object argument)
		{

			try
			{
				Hashtable queueEntryHT = new Hashtable();
				queueEntryHT.Add(PQ_QUEUE_ENTRY_COMMAND, command);
				queueEntryHT.Add(PQ_QUEUE_ENTRY_WAIT_TIME, 0);
				queueEntryHT.Add(PQ_QUEUE_ENTRY_ARGUMENT, argument);
				// The entry is built before taking the lock, so the lock is held only for the
				// Enqueue call itself.
				Monitor.Enter(this.m_CommandQueue);
				this.m_CommandQueue.Enqueue(queueEntryHT);
			}
			finally
			{
				Monitor.Exit(this.m_CommandQueue);
			}
			return (true);
		}

		/// <summary>
		/// WaitUntilExecute is in milliseconds, is stored boxed as an int, and is waited out in 100
		/// ms steps after CommandBegin fires.
		/// </summary>
		public Boolean EnqueueCommand(String command, Object argument, int WaitUntilExecute)
		{

			try
			{
				Hashtable queueEntryHT = new Hashtable();
				queueEntryHT.Add(PQ_QUEUE_ENTRY_COMMAND, command);
				queueEntryHT.Add(PQ_QUEUE_ENTRY_WAIT_TIME, WaitUntilExecute);
				queueEntryHT.Add(PQ_QUEUE_ENTRY_ARGUMENT, argument);
				Monitor.Enter(this.m_CommandQueue);
				this.m_CommandQueue.Enqueue(queueEntryHT);
			}
			finally
			{
				Monitor.Exit(this.m_CommandQueue);
			}
			return (true);
		}

		/// <summary>
		/// Worker loop. It dequeues one entry per pass, executes it with the lock released, and
		/// raises exactly one CommandCompleted for it, or two if a completion handler itself
		/// throws. It sleeps 100 ms when the queue is empty.
		/// </summary>
		public void CheckQueue()
		{
			// Declared outside the loop, so command and WaitUntilExecute keep their last values
			// between passes. They are only read when a new entry was dequeued on the current
			// pass.
			String command = "";
			int WaitUntilExecute = 0;
      		int recvSize = 0;
			ASCIIEncoding encoding = new ASCIIEncoding();

			try
			{
				while (true)
				{
					Hashtable queueEntryHT = null;
					Monitor.Enter(m_CommandQueue);
					if (this.m_CommandQueue.Count != 0)
					{
						// Contains relies on the queue's equality test against the stored abort
						// entry. On a match, pending commands are discarded rather than executed.
						if (m_CommandQueue.Contains(m_AbortCommandQueueEntry))
						{
							this.COMInterface.AbortConnection(true);
							this.m_CommandQueue.Clear();
						}
						else
						{
							queueEntryHT = (Hashtable)m_CommandQueue.Dequeue();
							command = (String)queueEntryHT[PQ_QUEUE_ENTRY_COMMAND];
							// The unboxing cast requires WAIT_TIME to be a boxed int; both
							// EnqueueCommand overloads store one.
							WaitUntilExecute = (int)queueEntryHT[PQ_QUEUE_ENTRY_WAIT_TIME];
						}
					}
					// The lock is released before any port I/O, so callers can enqueue while a
					// long download or a 10-second sleep is in progress.
					Monitor.Exit(m_CommandQueue);
					if (queueEntryHT != null)
					{
						MeterInfoModel argumentMI = new MeterInfoModel();
						Hashtable argumentHT = new Hashtable();
						COMEventArgs loginEValue = new COMEventArgs();
						loginEValue.Message = PQ_QUEUE_COMMAND_ERROR_CODES_NO_ERRORS;

						CommandCompletedEventArgs ret = new CommandCompletedEventArgs();
						ret.Method = command;
						ret.Success = true;

						string xmt_str = "";

						CommandCompletedEventArgs beginEcea = new CommandCompletedEventArgs();
						beginEcea.Method = command;
						beginEcea.Success = true;
						beginEcea.Attachment = WaitUntilExecute;
						// CommandBegin fires before the delay, and its Attachment carries the
						// delay so listeners can show a countdown.
						this.OnCommandBegin(beginEcea);

						bool aborted = false;
						if (WaitUntilExecute > 0)
						{
							// The delay is rounded up to whole 100 ms steps. For example, 250
							// sleeps at i = 0, 100 and 200, for 300 ms in total.
							for (int i = 0; i < WaitUntilExecute; i += 100)
							{
								Thread.Sleep(100);
								// When an abort is seen, the entry is reported as
								// OPERATION_ABORTED and skipped. The flag stays set so the
								// supervisor can clear the queue.
								if (this.m_CommandQueue.AbortOperation)
								{
									ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_OPERATION_ABORTED;
									ret.Success = false;
									OnEventCompleted(ret);
									aborted = true;
									break;
								}
							}
						}
						if (aborted) continue;

						try
						{
							// An unrecognised command falls through to default and is still
							// reported with Success true.
							switch(command)
							{
								case PQ_QUEUE_COMMAND_F10:
								case PQ_QUEUE_COMMAND_F11:
								case PQ_QUEUE_COMMAND_F12:
								case PQ_QUEUE_COMMAND_F13:
								case PQ_QUEUE_COMMAND_F14:
								case PQ_QUEUE_COMMAND_I_0:
								case PQ_QUEUE_COMMAND_I_1:
								case PQ_QUEUE_COMMAND_I_2:
								case PQ_QUEUE_COMMAND_I_3:
								case PQ_QUEUE_COMMAND_I_4:
									// DownloadData and GetRealTimeValues build and return their
									// own result object, which replaces ret, including its Method.
									ret = this.DownloadData(queueEntryHT);
									break;
								case PQ_QUEUE_COMMAND_LESS_THAN:
								case PQ_QUEUE_COMMAND_EQUALS:
									ret = this.GetRealTimeValues(queueEntryHT);
									break;
								case PQ_QUEUE_COMMAND_LG:
									argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
									xmt_str = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
									argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
									// The request is the serial number, the code LG and the
									// ARGUMENT_0 string. A reply containing 1 within the read is
									// taken as success; the empty if branch means success changes
									// nothing.
									this.COMInterface.WriteData(argumentMI.SerialNumber + "LG" + xmt_str);
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									break;
								case PQ_QUEUE_COMMAND_80:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "80");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("$", 3000);
									// NUL characters are turned into spaces before the reply text
									// is attached, so the $ test and any display see a plain
									// string.
									xmt_str = xmt_str.Replace('\0', ' ');
									ret.Attachment = xmt_str;
									if (xmt_str.Contains("$"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_BOARD_TEMP:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "O0");
									recvSize = 0;
									// Success requires exactly 26 bytes. The attachment is the
									// ASCII decoding of whatever buffer came back, even when the
									// read was short.
									byte[] response = this.COMInterface.ReadDataBytes(26, 3000, out recvSize);
									ret.Attachment = encoding.GetString(response);
									if (recvSize == 26)
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_VERSION:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "l0");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("$", 3000);
									xmt_str = xmt_str.Replace('\0', ' ');
									ret.Attachment = xmt_str;
									if (xmt_str.Contains("$"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_E0:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "E0");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("$", 3000);
									xmt_str = xmt_str.Replace('\0', ' ');
									ret.Attachment = xmt_str;
									if (xmt_str.Contains("$"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_G0:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "G0");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									// The 10-second sleep holds the worker after every G0,
									// successful or not, so nothing else in the queue runs during
									// that time.
									Thread.Sleep(10000);
									break;
								case PQ_QUEUE_COMMAND_KG:
									argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
									xmt_str = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
									argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
									this.COMInterface.WriteData(argumentMI.SerialNumber + "KG" + xmt_str);
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									// Same fixed 10-second pause as G0, applied after the KG reply
									// check whatever its outcome.
									Thread.Sleep(10000);
									break;
								case PQ_QUEUE_COMMAND_D0:
									argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
									String d0Argument = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
									argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
									this.COMInterface.WriteData(argumentMI.SerialNumber + "D0" + d0Argument);
									recvSize = 0;
									// D0 succeeds only if exactly one byte arrives and it is the
									// ASCII character 1.
									response = this.COMInterface.ReadDataBytes(1, 3000, out recvSize);
									ret.Attachment = xmt_str;
									if ((recvSize == 1)&& (response[0] == '1'))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_J0:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "J0");
									recvSize = 0;
									// J0 attaches the raw byte array rather than a string. It is
									// marked failed unless all 213 bytes arrived.
									response = this.COMInterface.ReadDataBytes(213, 3000, out recvSize);
									ret.Attachment = response;
									if (recvSize == 213)
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
									}
									break;
								case PQ_QUEUE_COMMAND_OPEN:
									// The wrapper is created only once and then reused by later
									// OPENs. Its progress events are forwarded through
									// COMInterface_PercentDownloaded.
									if (this.COMInterface == null)
									{
										this.COMInterface = new MCOM_SerialPort();
									}
									this.COMInterface.PercentDownloaded += new PercentEventHandler(this.COMInterface_PercentDownloaded);
									// Success, Message and Exception are copied from the wrapper's
									// connect result, so a failed connect is reported without an
									// exception being thrown here.
									loginEValue = this.COMInterface.Connect((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]);
									ret.Success = loginEValue.Success;
									ret.Message = loginEValue.Message;
									ret.Exception = loginEValue.Exception;
									break;
								case PQ_QUEUE_COMMAND_CLOSE_PORT:
									// The argument must be a MeterInfoModel. A null wrapper here
									// throws and is reported as NO_OPEN_PORT.
									ret.Success = this.COMInterface.Close((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]);
									this.COMInterface.AbortConnection(false);  // Return the COM wrapper from Unsupported type to not yet known.
									break;
								case PQ_QUEUE_COMMAND_LOGIN:
									// LOGIN and LOGOUT pass the wrapper's result fields straight
									// through, as OPEN does.
									loginEValue = this.COMInterface.PQ100Login((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]);
									ret.Success = loginEValue.Success;
									ret.Message = loginEValue.Message;
									ret.Exception = loginEValue.Exception;
									break;
								case PQ_QUEUE_COMMAND_LOGOUT:
									loginEValue = this.COMInterface.PQ100Logout((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]);
									ret.Success = loginEValue.Success;
									ret.Message = loginEValue.Message;
									ret.Exception = loginEValue.Exception;
									break;
								case PQ_QUEUE_COMMAND_SET_MODEM_BAUD_Z:
									argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
									xmt_str = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
									argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
									// Sends Z2 followed by the ARGUMENT_0 string and expects a 1
									// in the reply.
									this.COMInterface.WriteData(argumentMI.SerialNumber + "Z2" + xmt_str);
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									break;
								case PQ_QUEUE_COMMAND_SET_PC_BAUD_Y:
									argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
									xmt_str = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
									argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
									// Sends Y2 followed by the ARGUMENT_0 string, with the same
									// 1-reply check as the Z2 case.
									this.COMInterface.WriteData(argumentMI.SerialNumber + "Y2" + xmt_str);
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									break;
								case PQ_QUEUE_COMMAND_ENABLE_CL:
									// ENABLE_CL and DISABLE_CL differ only in the last character
									// of the request, [11 versus [10.
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "[11");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									break;
								case PQ_QUEUE_COMMAND_DISABLE_CL:
									this.COMInterface.WriteData(((MeterInfoModel)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT]).SerialNumber + "[10");
									xmt_str = this.COMInterface.ReadStringToStopCharacter("1", 3000);
									if (xmt_str.Contains("1"))
									{
									}
									else
									{
										ret.Success = false;
										ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_COMMAND_FAILED;
									}
									break;
								case PQ_QUEUE_COMMAND_LOCK_QUEUE:
									//This is a test and simply waits for 10 seconds
									Thread.Sleep(10000);
									ret.Success = true;
									break;
								default:
									break;
							}

							// Raised inside the try, so an exception thrown by a CommandCompleted
							// handler is caught below, and a second completion with Success false
							// follows.
							this.OnEventCompleted(ret);
						}
						catch (NullReferenceException e)
						{
							ret.Success = false;
							ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_NO_OPEN_PORT;
							ret.Exception = e;
							this.OnEventCompleted(ret);
						}
						catch (Exception e)
						{
							ret.Success = false;
							ret.Exception = e;
							this.OnEventCompleted(ret);
						}
					}
					else
					{
						// Idle poll interval. New entries wait at most about 100 ms before being
						// picked up.
						Thread.Sleep(100);
					}
				}
			}
			catch
			{
				//Reached when StopCueueThreads aborts the thread.
				//Stops the loop
			}
		}

		/// <summary>
		/// Relays the wrapper's progress events to this controller's subscribers, with this
		/// controller as the sender.
		/// </summary>
		private void COMInterface_PercentDownloaded(object sender, PercentEventArgs pa)
		{
			this.OnPercentDownloaded(pa);
		}

		protected virtual void OnPercentDownloaded(PercentEventArgs e)
		{
			if (this.PercentDownloaded != null)
			{
				this.PercentDownloaded(this, e);
			}
		}

		/// <summary>
		/// Handlers run on whichever thread calls this: the worker thread for command results, or
		/// the supervisor for aborts.
		/// </summary>
		protected virtual void OnEventCompleted(CommandCompletedEventArgs e)
		{
			if (this.CommandCompleted != null)
			{
				this.CommandCompleted(this, e);
			}
		}

		protected virtual void OnCommandBegin(CommandCompletedEventArgs e)
		{
			if (this.CommandBegin != null)
			{
				this.CommandBegin(this, e);
			}
		}

		/// <summary>
		/// Downloads a file from the device. The steps are: send the request, expect a 1
		/// acknowledgement, read an 8-character hex length and two more bytes, then read the body
		/// in up to 100 chunks into the ARGUMENT_0 path, raising a progress event after each chunk.
		/// </summary>
		private CommandCompletedEventArgs DownloadData(Hashtable queueEntryHT)
		{
			int totalReceived = 0;
			double fractionReceived = 0.0;
			PercentEventArgs percentEvent = new PercentEventArgs();

			int recvSize = 0;
			CommandCompletedEventArgs dataReadArgs = new CommandCompletedEventArgs();
			dataReadArgs.Method = (String)queueEntryHT[PQ_QUEUE_ENTRY_COMMAND];
			try
			{
				dataReadArgs.Success = true;
				Hashtable argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
				String path = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
				MeterInfoModel argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
				String command = (String)queueEntryHT[PQ_QUEUE_ENTRY_COMMAND];
				switch (command)
				{
					case PQ_QUEUE_COMMAND_F10:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_F10);
						break;
					case PQ_QUEUE_COMMAND_F11:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_F11);
						break;
					case PQ_QUEUE_COMMAND_F12:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_F12);
						break;
					case PQ_QUEUE_COMMAND_F13:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_F13);
						break;
					case PQ_QUEUE_COMMAND_F14:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_F14);
						break;
					case PQ_QUEUE_COMMAND_I_0:
						// The I_x requests append ARGUMENT_2. If that key is absent, the cast
						// yields null and the concatenation adds nothing.
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_I_0 + (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_2]);
						break;
					case PQ_QUEUE_COMMAND_I_1:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_I_1 + (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_2]);
						break;
					case PQ_QUEUE_COMMAND_I_2:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_I_2 + (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_2]);
						break;
					case PQ_QUEUE_COMMAND_I_3:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_I_3 + (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_2]);
						break;
					case PQ_QUEUE_COMMAND_I_4:
						this.COMInterface.WriteData(argumentMI.SerialNumber + PQ_QUEUE_COMMAND_I_4 + (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_2]);
						break;
					// Not reachable from CheckQueue, which only routes F1x and I_x commands here.
					// Any other caller gets ILLEGAL_COMMAND.
					default:
						dataReadArgs.Success = false;
						dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_ILLEGAL_COMMAND;
						return dataReadArgs;
				}

				// A missing byte or one other than 1 stops the download before any file is
				// created.
				byte[] strData = this.COMInterface.ReadDataBytes(1, 3000, out recvSize);
				if (recvSize < 1)
				{
					dataReadArgs.Success = false;
					dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					return dataReadArgs;
				}
				String testStr = Encoding.ASCII.GetString(strData);
				if (!testStr.StartsWith("1"))
				{
					dataReadArgs.Success = false;
					dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					return dataReadArgs;
				}

				strData = this.COMInterface.ReadDataBytes(8, 3000, out recvSize);
				if (strData[0] == 'C')
				{
					strData[0] = (byte)'0';  //  Account for Stardust responses
				}
				String realLength = Encoding.ASCII.GetString(strData);
				// The length is hex. For example, 0000A000 parses to 40960. Non-hex characters
				// throw, and the outer catch reports EXCEPTION.
				Int32 theFileLength = Int32.Parse(realLength, System.Globalization.NumberStyles.HexNumber);
				strData = this.COMInterface.ReadDataBytes(2, 1000, out recvSize); ///CRLF
				FileStream fs = null;

				try
				{
					try
					{
						// FileMode.Create truncates an existing file, so a failed download can
						// leave a partial or empty file at the path.
						fs = new FileStream(path, FileMode.Create);
					}
					catch (Exception eseq)
					{
						dataReadArgs.Success = false;
						dataReadArgs.Exception = eseq;
						dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_OPEN_FILE;
						dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_OPEN_FILE;
						return dataReadArgs;
					}

					BinaryWriter bw = new BinaryWriter(fs);
					// For 40960 bytes, the chunk size is 409 + 25 = 434. After 94 full chunks
					// (40796 bytes), the 164 remaining bytes are read in one last read, and j =
					// 100 ends the loop. The extra 25 per chunk makes 100 full chunks exceed the
					// length.
					int chunkSize = (theFileLength / 100) + 25;
					int bytesThisRead = 0;
					for (int j = 0; j < 100; j++)
					{
						// Remaining is based on bytes actually received, so a short read is made
						// up by later chunks. A zero length breaks out at once and leaves an empty
						// file.
						int remaining = theFileLength - totalReceived;
						if (remaining <= 0) break;
						if (remaining < chunkSize)
						{
							bytesThisRead = remaining;
							j = 100;
						}
						else
						{
							bytesThisRead = chunkSize;
						}
						strData = this.COMInterface.ReadDataBytes(bytesThisRead, 3000, out recvSize);
						totalReceived += recvSize;
						// An empty read ends the download. Whatever arrived so far stays in the
						// file, and the run is marked failed.
						if (recvSize == 0)
						{
							dataReadArgs.Success = false;
							dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
							dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
							break;
						}

						// For the first 434-byte chunk of 40960, this gives about 0.0106. The
						// value is capped at 1.0. The same PercentEventArgs object is reused for
						// every event.
						fractionReceived = (double)totalReceived / (double)theFileLength;
						if (fractionReceived > 1.0) fractionReceived = 1.0;
						percentEvent.PercentDouble = fractionReceived;
						this.OnPercentDownloaded(percentEvent);

						try
						{
							// A write failure is recorded, but the loop keeps reading. A later
							// successful write does not clear the error.
							bw.Write(strData, 0, recvSize);
						}
						catch (Exception eseq)
						{
							dataReadArgs.Success = false;
							dataReadArgs.Exception = eseq;
							dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_WRITE_TO_FILE;
							dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_CANNOT_WRITE_TO_FILE;
						}
					}
					fs.Close();
				}
				catch (Exception eseq)
				{
					dataReadArgs.Success = false;
					dataReadArgs.Exception = eseq;
					dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
				}
				// Any shortfall against the advertised length overrides an otherwise successful
				// result with DATA_MISSING.
				if (totalReceived < theFileLength)
				{
					dataReadArgs.Success = false;
					dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
				}
			}
			catch (Exception eseq)
			{
				dataReadArgs.Success = false;
				dataReadArgs.Exception = eseq;
				dataReadArgs.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_EXCEPTION;
				dataReadArgs.Message = PQ_QUEUE_COMMAND_ERROR_CODES_EXCEPTION;
			}
			return (dataReadArgs);
		}

		/// <summary>
		/// Sends a &lt;5 or =4 request with the ARGUMENT_0 text. It then expects a 1
		/// acknowledgement, a 26-byte header whose bytes 16 to 23 hold the body length in hex, the
		/// body itself, and a further 26 bytes that are read and dropped.
		/// </summary>
		private CommandCompletedEventArgs GetRealTimeValues(Hashtable queueEntryHT)
		{
			int recvSize = 0;
			CommandCompletedEventArgs ret = new CommandCompletedEventArgs();
			ret.Method = (String)queueEntryHT[PQ_QUEUE_ENTRY_COMMAND];
			try
			{
				ret.Success = true;
				Hashtable argumentHT = (Hashtable)queueEntryHT[PQ_QUEUE_ENTRY_ARGUMENT];
				String requestText = (String)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_0];
				MeterInfoModel argumentMI = (MeterInfoModel)argumentHT[PQ_QUEUE_ENTRY_SUBARGUMENT_1];
				String command = (String)queueEntryHT[PQ_QUEUE_ENTRY_COMMAND];
				switch (command)
				{
					case PQ_QUEUE_COMMAND_LESS_THAN:
						this.COMInterface.WriteData(argumentMI.SerialNumber + "<5" + requestText);
						break;
					case PQ_QUEUE_COMMAND_EQUALS:
						this.COMInterface.WriteData(argumentMI.SerialNumber + "=4" + requestText);
						break;
					default:
						ret.Success = false;
						ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_ILLEGAL_COMMAND;
						return ret;
				}

				byte[] strData = this.COMInterface.ReadDataBytes(1, 3000, out recvSize);
				// A missing acknowledgement sets only Attachment. A wrong acknowledgement also
				// sets Message.
				if (recvSize < 1)
				{
					ret.Success = false;
					ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					return ret;
				}
				String testStr = Encoding.ASCII.GetString(strData);
				if (!testStr.StartsWith("1"))
				{
					ret.Success = false;
					ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					return ret;
				}
				try
				{
					strData = this.COMInterface.ReadDataBytes(26, 3000, out recvSize);
					if (recvSize != 26)
					{
						ret.Success = false;
						ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
						ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
						return ret;
					}
					// For example, header bytes 16 to 23 reading 00000040 give a body length of
					// 64.
					String realLength = Encoding.ASCII.GetString(strData, 16, 8);
					Int32 bodyLength = Int32.Parse(realLength, System.Globalization.NumberStyles.HexNumber);
					strData = this.COMInterface.ReadDataBytes(bodyLength, 3000, out recvSize);
					if (recvSize != bodyLength)
					{
						ret.Success = false;
						ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
						ret.Message = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					}
					//even if there was an error on the last transaction
					//we will have the data and be able to process it
					//so it make sense to return true
					ret.Success = true;
					// The attachment is the raw body byte array, even when fewer bytes than
					// advertised arrived.
					ret.Attachment = strData;
					//grab the rest of the data (i.e. the TX_XMode)
					strData = this.COMInterface.ReadDataBytes(26, 3000, out recvSize);
				}
				catch (Exception eread)
				{
					// Exceptions from the header or body reads put the exception's own text in
					// Message rather than a result code.
					ret.Success = false;
					ret.Exception = eread;
					ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_DATA_MISSING;
					ret.Message = eread.Message;
				}
			}
			catch (Exception eseq)
			{
				ret.Success = false;
				ret.Exception = eseq;
				ret.Attachment = PQ_QUEUE_COMMAND_ERROR_CODES_EXCEPTION;
				ret.Message = eseq.Message;
			}
			return (ret);
		}

	}
}
