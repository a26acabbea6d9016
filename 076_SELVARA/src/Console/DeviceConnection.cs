/*
 * Runs a device link either as an outbound client on the inherited TCPCommNv2 socket or as a
 * listener through a Connect_And_Stay_Connected_Connection_Class instance. The constructor's
 * IsListener argument fixes the mode in IsBasic, and Begin, DisConnect, isConnected, SendData and
 * Log each branch on it. In listener mode, session events reach
 * DeviceConnection_OnSessionEventControlEx, which turns them into OnConnected, OnDisConnected and
 * OnData calls. When ClearDormantSession is set, the handler remembers the last connected session
 * and closes it once a newer one connects.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace SELVARA.Console
{
	public class DeviceConnection: TCPCommNv2
	{
		private bool IsBasic;
		private string IPAddress;

		private Connect_And_Stay_Connected_Connection_Class EnhancedConnection = null;
		private string ConnectionLabel="DeviceConnection";
		private string LoadPool = "*PRIVOZO";
		private DateTime last_called=DateTime.Now.AddSeconds(-20);

		public DeviceConnection(string Label, string strIPAddress, int iPortNum, string strMatLine, string strLoadPool, bool IsListener)
		{
			// Listener mode ignores strIPAddress. Client mode ignores Label, so ConnectionLabel
			// keeps its default text.
			if (IsListener)
			{
				IsBasic = false;
				ConnectionLabel = Label;
				PortNumber = iPortNum.ToString();
				MatLine = strMatLine;
				LoadPool = strLoadPool;
				EnhancedConnection = new Connect_And_Stay_Connected_Connection_Class(ConnectionLabel);
				EnhancedConnection.Retry_TimeOut = 60000;
				EnhancedConnection.OnSessionEventControlEx += new Connect_And_Stay_Connected_Connection_Class.SessionEventControlEx(DeviceConnection_OnSessionEventControlEx);
				EnhancedConnection.AllowMultipleIncoming = false;
			}
			else
			{
				IsBasic = true;
				IPAddress = strIPAddress;
				PortNumber = iPortNum.ToString();
				MatLine = strMatLine;
				LoadPool = strLoadPool;
			}
		}

		/// <summary>
		/// Returns false in both modes, whatever IsBasic holds.
		/// </summary>
		public override bool IsBasicVersion
		{
			get { return false; }
		}

		public override void Begin()
		{
			if (IsBasic)
			{
				string[] options;

				// The LoadPool test is case-insensitive because the text is upper-cased first. A
				// matching pool gets the longer option list with empty NODEID and SecureMode
				// values; any other pool passes only Packetization.
				if (LoadPool.ToUpper().Contains("APROXY"))
				{
					options = new string[] { "NODEID", "", "PortNumber", PortNumber.ToString(), "SecureMode", "", "Packetization", LoadPool};
				}
				else
				{
					options = new string[] { "Packetization", LoadPool };;
				}

				// SSL is requested when MatLine contains "*SSL" in any case. A SocketException is
				// only logged as a warning, while other exceptions propagate to the caller.
				try
				{
					connectSocket(IPAddress, PortNumber.ToString(), options,MatLine.ToUpper().Contains("*SSL"), MatLine);
				}
				catch (SocketException )
				{
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, "Unable to establish TCP Client connection: - Trying to connect to: " + IPAddress + ":" + PortNumber.ToString());
				}
			}
			else
			{
				EnhancedConnection.ListenIncoming(ConnectionLabel, BaseRout.atoi(PortNumber, 0), MatLine, LoadPool);
				
				Log(ConnectionLabel + " begins listening " + PortNumber + " " + MatLine + " " + LoadPool);
			}
		}

		#region version_geométrie_variable
		public override bool isDeviceConnection()
		{
			return true;
		}
		/// <summary>
		/// Close the port
		/// </summary>
		protected override void DisConnect(bool dropListenerSocketAlso)
		{
			if (IsBasic)
			{
				base.DisConnect(dropListenerSocketAlso);
			}
			else
			{
				EnhancedConnection.Stop();
				
				Log(ConnectionLabel + " stop connection " + PortNumber + " " + MatLine + " " + LoadPool);
			}
		}

		public override bool isConnected()
		{
			if (IsBasic)
				return base.isConnected();
			else
				return EnhancedConnection.isConnected();
		}

		public override bool SendData(string data)
		{
			// Client mode sends through the base connection; listener mode goes through
			// EnhancedConnection.
			if (IsBasic)
				return base.SendData(data);
			// Only Session_Errors.Success counts as a successful send.
			Connect_And_Stay_Connected_Connection_Class.Session_Errors ret = EnhancedConnection.SendData(BaseRout.GetBytes(data));
			return ret == Connect_And_Stay_Connected_Connection_Class.Session_Errors.Success;
		}
		#endregion

		protected override void Log(string msg)
		{
			if (IsBasic)
				base.Log(msg);
			else
				BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Warning_Messages, msg);
		}

		/// <summary>
		/// Static, so it is read once and shared by every DeviceConnection instance.
		/// </summary>
		public static bool ClearDormantSession = SELVARA.Collection.RTSIniManagement.SelvaraFlagStartsWith("TcpFep_ClearDormantSession", "Y");

		/// <summary>
		/// Holds the most recently connected listener session, and is only set while
		/// ClearDormantSession is on.
		/// </summary>
		private TCPCommNv2 whSocket_prev = null;

		protected virtual void DeviceConnection_OnSessionEventControlEx(TCPCommNv2 whSocket, Connect_And_Stay_Connected_Connection_Class.Session_Events sessEvent, Connect_And_Stay_Connected_Connection_Class.Session_Errors sessError, byte[] incoming_data, string errDesc)
		{
			String fromwho = whSocket.Unique_Tcp_Port;
			// Falls back to the IP address when Unique_Tcp_Port is null or empty.
			fromwho = string.IsNullOrEmpty(fromwho) ? whSocket.ipAddr.ToString() : fromwho;
			
			switch (sessEvent)
			{
				case Connect_And_Stay_Connected_Connection_Class.Session_Events.Calling:
					Log(ConnectionLabel + " Calling... " + fromwho);
					break;

				case Connect_And_Stay_Connected_Connection_Class.Session_Events.Disconnected:
					Log(ConnectionLabel + " Disconnected " + fromwho);
					if (ClearDormantSession)
					{
						// Example: A connects and becomes prev. When B connects, A is closed,
						// marked "*disc" and one OnDisConnected is raised, and B becomes prev. A's
						// later Disconnected event is skipped because of the mark. B's disconnect
						// raises OnDisConnected and clears prev.
						if (whSocket_prev != null && BaseRout.DefaultValue(whSocket.UserData3, "") != "*disc")	// Ignore disconnection de la session précédente :
							OnDisConnected();
						if (whSocket_prev == whSocket)
							whSocket_prev = null;
					}
					else
					{
						OnDisConnected();
					}
					break;

				case Connect_And_Stay_Connected_Connection_Class.Session_Events.Incoming_Data:
					{
						string data = BaseRout.GetString(incoming_data);
						OnData(data);
					}
					break;

				case Connect_And_Stay_Connected_Connection_Class.Session_Events.Connected:
					if (ClearDormantSession && whSocket_prev != null)
					{
						TCPCommNv2 old = whSocket_prev;
						whSocket_prev = null;
						old.Close();
						
						// The mark lets the Disconnected event that later arrives for this old
						// session be ignored, so OnDisConnected is not raised twice.
						old.UserData3 = "*disc";				// Ignore disconnection de la session précédente
						OnDisConnected();
					}
					Log(ConnectionLabel + " Connected " + fromwho);
					OnConnected();
					if (ClearDormantSession)
						whSocket_prev = whSocket;
					break;
			}
		}


		protected virtual bool BasicConnection_OnDataHandler(object source)
		{
			// Drains every packet queued on the source under its lock_object, stopping when
			// PacketHandler is null or ReadBytes returns null. Returns false on every path, and a
			// disconnected source is only logged while reading still goes on.
			TCPCommNv2 base_comm = source as TCPCommNv2;
			if (base_comm == null)
				return false;

			if (!base_comm.isConnected())
			{
				Log("Crind Disconnected");
			}

			lock (base_comm.lock_object)
			{
				while (true)
				{
					byte[] ba = null;
					if (base_comm.PacketHandler != null)
						ba = base_comm.PacketHandler.ReadBytes();
					
					if (ba == null)
					{
						break;
					}
					String data = BaseRout.GetString(ba);
					// Only the logged copy passes through ApplyPCIRules, and OnData receives the
					// unmodified text.
					Log("Recv: " + BaseRout.TDATA_Encode(ApplyPCIRules(data)));
					OnData(data);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns its input unchanged here; an override alters only what Recv logs.
		/// </summary>
		protected virtual string ApplyPCIRules(string st)
		{
			return st;
		}

	}


}
