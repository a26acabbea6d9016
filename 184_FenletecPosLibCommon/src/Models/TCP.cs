namespace Fenletec.PosLib.Common.Models
{
    /// <summary>
    /// Address of the local relay agent that FenletecPosClient forwards requests to when
    /// EnableTCP is set.
    /// </summary>
    public class TCP
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
