using System;
using System.Runtime.InteropServices;

namespace Platform
{
    public class NetworkConnection
    {
        private const int RESOURCE_CONNECTED = 0x00000001;
        private const int RESOURCE_GLOBALNET = 0x00000002;
        private const int RESOURCE_REMEMBERED = 0x00000003;

        private const int RESOURCETYPE_ANY = 0x00000000;
        private const int RESOURCETYPE_DISK = 0x00000001;
        private const int RESOURCETYPE_PRINT = 0x00000002;

        private const int RESOURCEDISPLAYTYPE_GENERIC = 0x00000000;
        private const int RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001;
        private const int RESOURCEDISPLAYTYPE_SERVER = 0x00000002;
        private const int RESOURCEDISPLAYTYPE_SHARE = 0x00000003;
        private const int RESOURCEDISPLAYTYPE_FILE = 0x00000004;
        private const int RESOURCEDISPLAYTYPE_GROUP = 0x00000005;

        private const int RESOURCEUSAGE_CONNECTABLE = 0x00000001;
        private const int RESOURCEUSAGE_CONTAINER = 0x00000002;


        private const int CONNECT_INTERACTIVE = 0x00000008;
        private const int CONNECT_PROMPT = 0x00000010;
        private const int CONNECT_REDIRECT = 0x00000080;
        private const int CONNECT_UPDATE_PROFILE = 0x00000001;
        private const int CONNECT_COMMANDLINE = 0x00000800;
        private const int CONNECT_CMD_SAVECRED = 0x00001000;
        private const int CONNECT_LOCALDRIVE = 0x00000100;

        private const int NO_ERROR = 0;

        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_ALREADY_ASSIGNED = 85;
        private const int ERROR_BAD_DEVICE = 1200;
        private const int ERROR_BAD_NET_NAME = 67;
        private const int ERROR_BAD_PROVIDER = 1204;
        private const int ERROR_CANCELLED = 1223;
        private const int ERROR_EXTENDED_ERROR = 1208;
        private const int ERROR_INVALID_ADDRESS = 487;
        private const int ERROR_INVALID_PARAMETER = 87;
        private const int ERROR_INVALID_PASSWORD = 1216;
        private const int ERROR_MORE_DATA = 234;
        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int ERROR_NO_NET_OR_BAD_PATH = 1203;
        private const int ERROR_NO_NETWORK = 1222;
        private const int ERROR_BAD_PROFILE = 1206;
        private const int ERROR_CANNOT_OPEN_PROFILE = 1205;
        private const int ERROR_DEVICE_IN_USE = 2404;
        private const int ERROR_NOT_CONNECTED = 2250;
        private const int ERROR_OPEN_FILES = 2401;
            

        [DllImport("Mpr.dll")]
        private static extern int WNetUseConnection(
            IntPtr hwndOwner,
            NetResource lpNetResource,
            string lpPassword,
            string lpUserID,
            int dwFlags,
            string accessName,
            string bufferSize,
            out int result);

        [DllImport("Mpr.dll")]
        private static extern int WNetCancelConnection2(
            string name,
            int flags,
            bool force);

        [StructLayout(LayoutKind.Sequential)]
        private class NetResource
        {
            public int Scope = 0;
            public int ResourceType = 0;
            public int DisplayType = 0;
            public int Usage = 0;
            public string LocalName = "";
            public string RemoteName = "";
            public string Comment = "";
            public string Provider = "";
        }

        private struct ErrorMessage
        {
            public int Code;
            public string Message;
            public ErrorMessage(int Code, string Message)
            {
                this.Code = Code;
                this.Message = Message;
            }
        }
        
        // Risky Risky! All our connection errors.
        static ErrorMessage[] winNetConnectErrorList = {
            new ErrorMessage(ERROR_ACCESS_DENIED, "Error: Access Denied"),
            new ErrorMessage(ERROR_ALREADY_ASSIGNED, "Error: Already Assigned"),
            new ErrorMessage(ERROR_BAD_DEVICE, "Error: Bad Device"),
            new ErrorMessage(ERROR_BAD_NET_NAME, "Error: Bad Net Name"),
            new ErrorMessage(ERROR_BAD_PROVIDER, "Error: Bad Provider"),
            new ErrorMessage(ERROR_CANCELLED, "Error: Cancelled"),
            new ErrorMessage(ERROR_EXTENDED_ERROR, "Error: Extended Error"),
            new ErrorMessage(ERROR_INVALID_ADDRESS, "Error: Invalid Address"),
            new ErrorMessage(ERROR_INVALID_PARAMETER, "Error: Invalid Parameter"),
            new ErrorMessage(ERROR_INVALID_PASSWORD, "Error: Invalid Password"),
            new ErrorMessage(ERROR_MORE_DATA, "Error: More Data"),
            new ErrorMessage(ERROR_NO_MORE_ITEMS, "Error: No More Items"),
            new ErrorMessage(ERROR_NO_NET_OR_BAD_PATH, "Error: No Net Or Bad Path"),
            new ErrorMessage(ERROR_NO_NETWORK, "Error: No Network"),
            new ErrorMessage(ERROR_BAD_PROFILE, "Error: Bad Profile"),
            new ErrorMessage(ERROR_CANNOT_OPEN_PROFILE, "Error: Cannot Open Profile"),
            new ErrorMessage(ERROR_DEVICE_IN_USE, "Error: Device In Use"),
            new ErrorMessage(ERROR_EXTENDED_ERROR, "Error: Extended Error"),
            new ErrorMessage(ERROR_NOT_CONNECTED, "Error: Not Connected"),
            new ErrorMessage(ERROR_OPEN_FILES, "Error: Open Files")
        };
        // Risky Risky!! Takes all our nasty connection errors, and picks one that matches.
        static string GetErrorForNumber(int errNum)
        {
            foreach (ErrorMessage er in winNetConnectErrorList)
            {
                if (er.Code == errNum)
                    return er.Message;
            }
            return "Error: Unknown, " + errNum;
        }

        public static string WNetAddConnection(string networkPath, string userName, string password)
        {
            return WNetAddConnection(networkPath, userName, password, false);
        }
        public static string WNetAddConnection(string networkPath, string userName, string password, bool promptUser)
        {
            NetResource resource = new NetResource();
            resource.ResourceType = RESOURCETYPE_DISK;
            resource.RemoteName = networkPath;

            int result;
            if (promptUser)
                result = WNetUseConnection(IntPtr.Zero, resource, "", "", CONNECT_INTERACTIVE | CONNECT_PROMPT, null, null, out _);
            else
                result = WNetUseConnection(IntPtr.Zero, resource, password, userName, 0, null, null, out _);

            if (result == NO_ERROR)
            {
                // 0 means no error! So, no errors FTW.
                return null;
            }
            // we had an error, so we return it.
            return GetErrorForNumber(result);
        }

        public static string Disconnect(string uncPath)
        {
            int result = WNetCancelConnection2(uncPath, CONNECT_UPDATE_PROFILE, false);
            if (result == NO_ERROR)
            {
                // 0 means no error! So, no errors FTW.
                return null;
            }
            // we had an error, so we return it.
            return GetErrorForNumber(result);
        }
    }
}
