using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;

namespace RaldeRen.PDBLink
{
	public partial class PDBLinker : IPDBLinkRun
	{
		/// <summary>
		/// Removes one right by name through the user management adapter and returns the outcome
		/// for that name.
		/// </summary>
		public async Task<RemRemoveRightSuccess> RemoveRightAsync(string strName)
		{
			// The adapter takes a list of names, so the single name is wrapped in a one-element
			// array and one named result per entry is expected back.
			NamedResult<RemRemoveRightSuccess>[] results = await CallUserManagerFunctionAsync<NamedResult<RemRemoveRightSuccess>[]>(
				(IServerAdapter remIf, RemClientInformation ci) => ((IUserManagementAdapter)remIf).RemoveRightsAsync(ci, new string[] { strName }),
				true, null, "RemoveRightAsync").ConfigureAwait(false);
			// An empty result array or a result entry without a value yields the enum's default
			// value instead of throwing, so callers cannot tell an empty reply from a default
			// outcome.
			return results.FirstOrDefault()?.Result ?? default(RemRemoveRightSuccess);
		}

		/// <summary>
		/// Removes one user by name, following the same single-element pattern as RemoveRightAsync.
		/// </summary>
		public async Task<RemRemoveUserSuccess> RemoveUserAsync(string strUser)
		{
			NamedResult<RemRemoveUserSuccess>[] results = await CallUserManagerFunctionAsync<NamedResult<RemRemoveUserSuccess>[]>(
				(IServerAdapter remIf, RemClientInformation ci) => ((IUserManagementAdapter)remIf).RemoveUsersAsync(ci, new string[] { strUser }),
				true, null, "RemoveUserAsync").ConfigureAwait(false);
			// As with rights, an empty or value-less reply falls back to the enum's default value.
			return results.FirstOrDefault()?.Result ?? default(RemRemoveUserSuccess);
		}

		/// <summary>
		/// Status codes for startup, licensing and connection handling: positive values are trace
		/// messages and negative values are errors. Members without an explicit value continue from
		/// the previous one, so TraceStartServer = 1 makes TraceSysVarsOK 8 and
		/// TraceClientStartedWithoutServer 10. The explicit 9 on TraceMasterChanged matches that
		/// sequence, and inserting a member before it would make two names share a value. Every
		/// error member has an explicit value, so reordering them does not change the codes.
		/// </summary>
		public enum Dialogs
		{

			/// <summary>
			///Von Start bis Ende
			/// </summary>
			TraceStartServer = 1,

			/// <summary>
			///Lizenzprüfung erfolgreich, Angabe der erforderlichen
			/// </summary>
			TraceLicenseOK,

			/// <summary>
			///Angezeigte Hardkey-Level: x
			///vorhandene Hardkey-Level: y
			///
			///
			///gemeldeter Anlagenname: name
			/// </summary>
			TraceServerStarted,

			/// <summary>
			///Angezeigte Hardkey-Level: x; gemeldeter Anlagenname: name
			/// </summary>
			TraceAllServerStarted,

			/// <summary>
			///..., Angabe des gemeldeten Anlagennamen
			/// </summary>
			TraceServerReconnected,

			/// <summary>
			///Verbindungsaufbau mit dem Server ... gestartet
			///
			///holen der NameServer Referenz
			/// </summary>
			TraceConnectToRemoteServer,

			/// <summary>
			///wie zuvor, jedoch lokaler Server
			/// </summary>
			TraceConnectToLocalServer,

			/// <summary>
			///Verbindung zu allen Systemvariablen hergestellt
			///Angabe der Mastersysvar
			/// </summary>
			TraceSysVarsOK,

			/// <summary>
			///Mastersystemvariable wurde gewechselt, da der bisherige Master nicht verfügbar war
			/// </summary>
			TraceMasterChanged = 9,

			/// <summary>
			///Da RaldeRen-Server nicht konfiguriert wird, wird der Laufzeitclient ohne Verbindung zum Server gestartet.
			/// </summary>
			TraceClientStartedWithoutServer,

			/// <summary>
			///Die Komponente currcomm.dll konnte nicht gestartet werden.
			/// </summary>
			ErrorRegisterRemoting = -1,

			/// <summary>
			///kann RaldeRen Server nicht starten
			/// </summary>
			ErrorStartRaldeRenServer = -2,

			/// <summary>
			///Nach Ablauf der in der CPUSVC.INI angegebenen Wartezeit kann nach dem Start des RaldeRen-Server kein RaldeRen-Client
			///das Kernel Objekt im Server asynchron aufrufen.
			///Meldung vor pre-3.2 Server
			/// </summary>
			ErrorKernelConnection = -3,

			/// <summary>
			///WPN kann nicht gestartet werden, weil keine oder fehlerhafte Konfiguration
			/// </summary>
			ErrorLoadCommunicator = -4,

			/// <summary>
			///in CpuSvc.ini sind VWN-Anschlüsse definiert, nicht als Lizenzparameter vorhanden
			/// </summary>
			ErrorDongleVWNNotAllowed = -5,

			/// <summary>
			///maximale Anzahl lokaler Viewer überschritten
			///Client versucht zu starten obwohl Anzahl der starten Client größer ist als Anzahl der im Hardware verfügbaren Lizenz
			/// </summary>
			ErrorDongleToManyViewers = -6,

			/// <summary>
			///im Hardlock des Servers ist kein remote Betrieb erlaubt
			/// </summary>
			ErrorDongleRemoteNotAllowed = -7,

			/// <summary>
			///maximale Anzahl remote Client überschritten
			/// </summary>
			ErrorDongleToManyClient = -8,

			/// <summary>
			///... unbekannte Meldung
			///maximale Anzahl local Client überschritten
			/// </summary>
			ErrorDongleUnknown = -9,

			/// <summary>
			///... Meldung nur bei Demoversion
			///Demo-Version kann nicht mehr gestartet werden
			/// </summary>
			ErrorDongleDemo = -10,

			/// <summary>
			///... Meldung nur bei Demoversion
			/// </summary>
			ErrorDongle4Hours = -11,

			/// <summary>
			///Projekt kann nicht geladen werden, nach Ablauf von 40 Sekunden nicht geladen.
			/// </summary>
			ErrorCantStartServerProject = -12,

			/// <summary>
			///es wurde bei einem Dongle die Testfrist überschritten
			/// </summary>
			ErrorTestTimeExeeded = -13,

			/// <summary>
			///im remote Betrieb aufgerufene Kernelfunktion erkennt einen sicherheitsrelevanten Eingriff (darf nur lokal aufgerrufen werden)
			/// </summary>
			ErrorInternalFunctionCall = -14,

			/// <summary>
			///Servername konnte nicht in der verfüpbaren Servernameliste gefunden werden
			/// </summary>
			ErrorServerNotInList = -15,

			/// <summary>
			///wenn Client und Servername unterschiedlich sind oder während des laufenden Betriebs Sysvar geändert werden (nur bei alten Servern)
			/// </summary>
			ErrorServerReconnected = -16,

			/// <summary>
			///Start des Viewers
			/// </summary>
			ErrorViewer = -17,

			/// <summary>
			///Tabellen des Servers können den laufenden Variablen nicht mehr zugeordnet werden
			/// </summary>
			ErrorServerConnectionLost = -18,

			/// <summary>
			///Verbindung zum KernelObjekt ist unterbrochen
			/// </summary>
			ErrorServerRestarting = -19,

			/// <summary>
			///Verbindungsabruf zum Server über TCP/IP schlug bei einem Aufruf nach dem anderen fehl
			/// </summary>
			ErrorServerConnectionFault = -20,

			/// <summary>
			///Clientnamensuche lieferte nur Fehler (IP sysvar)
			/// </summary>
			ErrorTCPIPConnectionFault = -21,

			/// <summary>
			///alle remoting Connects zum Server schlugen fehl
			/// </summary>
			ErrorTCPIPCommFault = -22,

			/// <summary>
			///vom Client wurden die Konfigurationsdaten (GetServerProjectKernelConfigFiles) des Kernel-Objekts des Servers gelesen und die Konfigurationsdateien als neue Dateien
			/// Der Fehler tritt auf, wenn trotz hoher Prozessor-Auslastung auf dem Server (zum Beispiel alle Graphiklisten auf einmal aufgebaut werden) das 40-Sekunden-Zeit-Timeout überschritten wird
			/// </summary>
			ErrorProjectStartTimeout = -23,

			/// <summary>
			///Die Client-Server-Verbindung ist über die Kanäle WPN, TCPIP und VWN nicht herzustellen.
			/// </summary>
			ErrorAllConnectionsFailed = -24,

			/// <summary>
			///fehlschlagender Zugriff auf System Variable, Überprüfung der Sysvars 1-9 desServers, wenn Master prima und Client muss warten, bis der Master wieder gefunden wird
			/// </summary>
			ErrorGetSysVarHandle = -25,

			/// <summary>
			///Schon laufender Server ist nicht erreichbar. Bei IP Sysvar könnte auch ein Tippfehler in einer der vier Namensvariablen die Ursache für das Fehlschlagen des Verbindungsaufbaus sein.
			/// </summary>
			ErrorConnectToSysVar = -26,

			/// <summary>
			///Fehlgeschlagene Synchronisation zwischen laufenden Systemvariablen und dem Server-NameServer
			/// </summary>
			ErrorSyncInterface = -27,

			/// <summary>
			///alt-Server. Die Verbindung wurde unterbrochen, als der Server neu gestartet wurde und Clients sich beim Server neu verbinden wollten, aber keine Versionsprüfung erfolgreich durchführen konnten (Versionsverlust auf dem Server nach Neustart)
			/// </summary>
			ErrorChangeServer = -28,

			/// <summary>
			///Ausgelöst von Erstellretten (aus vorhandenen Outputs vom Compile)
			/// </summary>
			ErrorTimeout = -29,

			/// <summary>
			/// Fehler beim Ausführen von LoadServerProject
			/// </summary>
			ErrorLoadServerProject = -30,
		}

	}

}
