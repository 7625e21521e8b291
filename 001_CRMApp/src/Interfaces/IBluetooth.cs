/*
 * Lists paired Bluetooth devices as name and address pairs, and connects to a printer
 * asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CRMApp.Interfaces
{
    public interface IBluetooth
    {
        List<BluetoothDevices> getPairedDevices();
        Task ConnectToPrinter();
    }

    public class BluetoothDevices
    {
        public string name { get; set; }
        public string address { get; set; }
    }
}
