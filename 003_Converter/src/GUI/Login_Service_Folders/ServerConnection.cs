/*
 * Holds one server's connection state: client handler, server, credentials, a secure flag and a
 * utilization value.
 */
namespace Converter
{
    using System;

    public class ServerConnection
    {
        public ClCHand.wrapper.SeClientConnectionHandler client;
        public string server;
        public string username;
        public string password;
        public bool secure;
        public int utilization;
    }
}
