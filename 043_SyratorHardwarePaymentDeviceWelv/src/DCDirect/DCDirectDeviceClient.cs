using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    /// <summary>
    /// Finds a terminal's IP address by its configured name over UDP broadcast.
    /// </summary>
    internal class DCDirectDeviceClient
    {
        private static readonly object _braravoRequestLock = new object();

        /// <summary>
        /// Tries up to DCDirect.RetryOnFindDevice times and returns the last result, which is empty
        /// or null if no attempt found the device. A setting of zero or below means it never
        /// searches and returns an empty string.
        /// </summary>
        public static string Find(string deviceId)
        {
            try
            {
                string result = string.Empty;
                int retry = Convert.ToInt16(BraraVoConfig.Instance.GetValue("DCDirect.RetryOnFindDevice"));
                for (int i = 0; i < retry; i++)
                {
                    // Blocks the calling thread until the search finishes.
                    result = FindDevice(deviceId).Result;
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        break;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Send out a UDP broadcast that should be received by all attached BraraVo devices. When a BraraVo device is found that has had its
        /// "name" parameter set to the provided value, we respond back with the IP address. This allows for IP address assignment dynamically
        /// without the need for a static IP when deploying in the field.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private static async Task<string> FindDevice(string deviceId)
        {
            //Adding this lock to avoid queries from parallel find device request as it
            //fails when more than one thread process the find device at the same time.
            lock (_braravoRequestLock)
            {
                if (string.IsNullOrWhiteSpace(deviceId))
                {
                    throw new Exception("No serial number specified to search!");
                }

                //lazy async link up to find the one non-empty return from any device
                //attempt of finding the device on all IP addresses.
                var tasks = (from address in
                                 from network in NetworkInterface.GetAllNetworkInterfaces()
                                     .Where(ni => ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                                                  ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                                 from curAddress in network.GetIPProperties().UnicastAddresses
                                 select curAddress.Address
                             where
                                 address.AddressFamily == AddressFamily.InterNetwork
                             select new Task<string>(() =>
                             {
                                 // One socket per IPv4 address on each wireless or Ethernet
                                 // adapter, so the broadcast goes out on every local network.
                                 using (var udp = new UdpClient())
                                 {
                                     udp.EnableBroadcast = true;
                                     udp.Client.ReceiveTimeout = 1000; //wait a second for a response
                                     try
                                     {
                                         // Both the send and the reply use port 9001.
                                         udp.Client.Bind(new IPEndPoint(address, 9001));
                                     }
                                     catch
                                     {
                                         //binding exceptions seem common, just don't bother with this IP if
                                         //we're unable to bind.
                                         return null;
                                     }

                                     // The listener starts before the broadcast is sent so that a
                                     // fast reply is not missed.
                                     var waitTask = Task.Run(() =>
                                     {
                                         string msg;
                                         IPEndPoint senderEp;
                                         byte[] buffer;
                                         do
                                         {
                                             senderEp = null;
                                             try
                                             {
                                                 // The one-second ReceiveTimeout ends this call with
                                                 // a SocketException, so a silent network gives null.
                                                 buffer = udp.Receive(ref senderEp);
                                             }
                                             catch (SocketException)
                                             {
                                                 return null;
                                             }

                                             msg = Encoding.UTF8.GetString(buffer);
                                         } while (
                                             !(msg?.Contains(deviceId + " is at:") ==
                                             true)); //only listen for the response we're looking for

                                         return msg.Substring(msg.IndexOf(':') + 1);
                                     });

                                     var data = Encoding.UTF8.GetBytes("Who has " + deviceId);
                                     var broadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, 9001);
                                     udp.Send(data, data.Length, broadcastEndPoint);

                                     return waitTask.Result; //wait for a response, up to the ReceiveTimeout set above
                                 }
                             })).ToList();

                // The tasks are created unstarted and are only run here.
                tasks.ForEach(t => t.Start());

                //loop over completed IP tasks - the first non-null response will short circuit the loop!
                while (tasks.Count > 0)
                {
                    var completedTask = Task.WhenAny(tasks).Result; //again, wait only down to the ReceiveTimeout above
                    string res = completedTask.Result;
                    if (res != null)
                    {
                        return res;
                    }

                    // A null result drops that address, and the wait moves on to the tasks still
                    // running.
                    tasks.Remove(completedTask);
                }
                return null;
            }
        }
    }
}
