/*
 * Names of the request header keys used by the client, kept as public static fields rather than
 * constants, so any code can reassign them at runtime and every later reader sees the change.
 */
using System;

namespace CYBERIO.Invoice
{
    public static class HeaderSettings
    {
        public static string ApiKey = "ApiKey";

        public static string Token = "Token";

        public static string Controller = "Controller";

        public static string ValidationToken = "ValidationToken";

        public static string Action = "Action";

        public static string UUID = "UUID";

        public static string RPCIP = "RP-CIP";

        public static string Encrypt = "encrypt";

        public static string CarrierCode = "CarrierCode";

        public static string IgnoreEncrypt = "NetScalerToken";

        public static string AppVersion = "AppVersion";

        public static string OS = "OS";
    }
}
