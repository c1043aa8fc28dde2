using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels;
