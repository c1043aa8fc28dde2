/*
 * Bridges completion and lock notifications from a recipe server and exposes trend-archive
 * operations for the Communicator. Each recipe completion handler splits the request id into a
 * ticket and a recipe id and turns the raw member results into result data. It then either
 * completes a pending awaited request through SetPendingRecipeRequestResult or, when nothing
 * waits, queues a RecipeCallback through EnqueueEventAction. Archive methods resolve an archive
 * name to an id, call the trend browser, control or data interface, and the bool-returning ones
 * treat a zero status as success. Recipe names come from Caches.Recipes, and InitTrendClient fills
 * Caches.Archives.
 */
namespace RaldeRen.Server;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using RaldeRen.Runtime;
using RaldeRen.Runtime.CommunicatorExtensions;
using RaldeRen.Runtime.Mdb;
using RaldeRen.RemoteService;
using RaldeRen.Security;
using RaldeRen.Server.Interop;
using static RaldeRen.Runtime.CommunicatorExtensions.CommunicatorExtensions;

public partial class Communicator : IDisposable
    , IVWEMEvents
    , IVWEvents
    , IVWItemControlEvents
    , IVWItemLockEvents
    , IAlarmFromServer3
    , IHistoricalAlarmEvents3
    , IVWLogEvents
    , IVWUserEvents
    , IVWRecipeEvents2
    , ITrendEvents
{
    // function of class Recipe (Rezepte)
    public event System.EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChangedEvent;
    /// <summary>
    /// Receives recipe completions that no awaited request claimed. SendRecipeCallback passes a
    /// one-element array, and a null delegate means the notification is dropped.
    /// </summary>
    public Action<RemRecipeCallbackData[]> RecipeCallback { get; set; }

    /// <summary>
    /// Builds per-member results for set and send completions. When server results are present,
    /// each one is copied with its error mapped. When there are none and an error code is given,
    /// every member of the class is listed with that one code. When there are none and no code, or
    /// on any exception, the result is empty.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    private RemRecipeMemberResult[] GetRecipeMemberResults(int lClassID, RECIPE_MEMBER_RESULT[] memberResults, RemRecipeMemberErrorCode? memberErrorCode = null)
    {
        // Without a recipe interface the member list can't be enumerated, so nothing is reported.
        if (this.m_Recipe == null)
        {
            return [];
        }
            
        try
            {
            if (memberResults.IsNullOrEmpty())
            {
                // Without a code, control falls through to the empty array returned at the end.
                if (memberErrorCode.HasValue)
                {
                    //get the recipe members
                    var iCount = this.m_Recipe.EnumRecipeMembers(lClassID, out var sArray, out var _);
                    // The discarded second out value is not converted; only the name array is read
                    // and paired with the shared error code.
                    return iCount <= 0
                        ? []
                        : ComHelper<string>.PtrToArrayFree(sArray, iCount).Select(n => new RemRecipeMemberResult()
                        {
                            VariableName = n,
                            ErrorCode = memberErrorCode.Value
                        }).ToArray();
                }
                
            }
            else
            {
                // return all read members (OPC results)
                return memberResults.Select(mr =>
                    new RemRecipeMemberResult()
                    {
                        VariableName = mr.bstrMember,
                        ErrorCode = mr.dwError.ToRecipeMemberErrorCode()
                    }).ToArray();
            }
        }
        catch
        {
        }
        return [];
    }
    /// <summary>
    /// Builds per-member values for get and load completions from three error sources in priority
    /// order: first an error the server reported for that member, then the per-member error from
    /// GetRecipeValues, then memberErrorCode or the default enum value. Example: server errors {A:
    /// e1, Z: e2} and members [A, B] yield A with e1, then B with its GetRecipeValues error, then Z
    /// appended with e2 and no value.
    /// </summary>
    private RemRecipeMemberResult[] GetRecipeMemberValues(int nRecipeID, RECIPE_MEMBER_RESULT[] memberResults, bool succeeded, RemRecipeMemberErrorCode? memberErrorCode = null)
    {
        try
        {
            // A failed action reports no values at all, even if member results were sent.
            if (!succeeded)
            {
                return [];
            }
            
            // get member errors from server (OPC results)
            var memberErrorsFromServer = new Dictionary<string, RemRecipeMemberErrorCode>();
            if (memberResults.IsNotNullOrEmpty())
            {
                // Entries that SkipErrorCode flags are left out, so they don't override read
                // values. A duplicate member name makes Add throw, and the catch then returns an
                // empty array.
                foreach (var rm in memberResults.Where(rmr => rmr.dwError.SkipErrorCode() == false))
                {
                    memberErrorsFromServer.Add(rm.bstrMember, rm.dwError.ToRecipeMemberErrorCode());
                    
                }
            }
            // get the recipe members
            var cnt = this.m_Recipe.EnumRecipeMembers(nRecipeID, out var ptrNames, out var ptrIds);
            if (cnt <= 0)
            {
                return [];
            }

            // get the recipe values
            this.m_Recipe.GetRecipeValues((uint)this.m_RecipeCookie, nRecipeID, cnt, ptrIds, out var ptrValues, out var ptrErrors);
            // The id array is only input to the read, so it is handed to FreeArray as soon as the
            // values are back.
            ComHelper<int>.FreeArray(ptrIds, cnt);
            var recipeMemberNames = ComHelper<string>.PtrToArrayFree(ptrNames, cnt);
            var recipeMemberValues = ComHelper<object>.PtrToArrayFree(ptrValues,cnt);
            // A zero error pointer means no per-member errors came back, which moves the fallback
            // to memberErrorCode.
            var nErrors = ptrErrors != IntPtr.Zero ? ComHelper<uint>.PtrToArrayFree(ptrErrors, cnt) : null;
            // These members have not been found in list of member results from server
            var errorVariables = memberErrorsFromServer.Keys.Except(recipeMemberNames).Select(varName => new RemRecipeMemberResult()
            {
                VariableName = varName,
                ErrorCode = memberErrorsFromServer[varName]
            });
            // member list contains also error codes from opc read request
            return recipeMemberNames.Select((name,i) =>
            {
                // A server-reported error takes precedence over the error from the value read.
                if (!memberErrorsFromServer.TryGetValue(recipeMemberNames[i], out var errorCode))
                {
                    errorCode = nErrors != null 
                        ? nErrors[i].ToRecipeMemberErrorCode() 
                        : memberErrorCode.GetValueOrDefault();
 
                }

                return new RemRecipeValue()
                {
                    ErrorCode = errorCode,
                    Value = recipeMemberValues[i],
                    VariableName = recipeMemberNames[i]
                };
            })
                // add member results from server which are not in list of member values
                .Concat(errorVariables).ToArray();
        }
        catch
        {
            // Any failure, including a null m_Recipe, yields an empty list instead of an exception
            // inside the notification.
            return [];
        }
    }
    /// <summary>
    /// Completion of a set request. Member results come from GetRecipeMemberResults, so when the
    /// server sent none, the class members are listed with the error code derived from dwError.
    /// </summary>
    public void OnSetRecipeDone2(
        int requestId,
        RaldeRen.Server.Interop.REC_FILE_INFO RecipeFile,
        int lMemberCount,
        IntPtr pMemberResults,
        RaldeRen.Server.Interop.REC_CLASS_INFO RecipeInfo,
        uint dwError)
    {
        // Notifications arriving while disconnected are dropped, and no pending request is
        // completed for them.
        if (!m_bIsConnected)
        {
            return;
        }
        // The bits above 20 carry a 12-bit ticket and the low 20 bits carry the recipe id. For
        // requestId 0x00300005 the ticket is 3 and the recipe id is 5; an unknown id gives an
        // empty name.
        var nTicket = (requestId >> 20) & 0xFFF;
        var nRecipeId = requestId & 0xFFFFF;

        // find recipe name
        string sRecipeName = ID2Recipe(nRecipeId);

        // Besides the overall success, this yields the member error code used when the server
        // supplies no member results.
        var success = dwError.ToSetRecipeSuccess(out var memberErrorCode);
        // pMemberResults is converted into lMemberCount managed structures before being mapped.
        var action = RecipeInfo.ToActionAsyncResult(RecipeFile, sRecipeName, success, GetRecipeMemberResults(nRecipeId, pMemberResults.ToArray<RECIPE_MEMBER_RESULT>(lMemberCount), memberErrorCode));
        // A waiting request consumes the result, and only unclaimed completions go out as a
        // callback, so this handler never delivers one result both ways.
        if (this.SetPendingRecipeRequestResult(requestId, RemRecipeChangedAction.SetValues, action))
        {
            return;
        }
        // The callback is deferred through EnqueueEventAction and captures the ticket and result
        // built above.
        this.EnqueueEventAction("OnSetRecipeDone->RecipeTriggered", _ =>
        {
            this.SendRecipeCallback(RemRecipeChangedAction.SetValues, nTicket, action);
        });
    }

    /// <summary>
    /// Raises a callback as if a client caused it, because ticket 1 maps to the Client source.
    /// </summary>
    public void SendRecipeCallback(RemRecipeChangedAction action, RemRecipeResultData resultData)
    {
        SendRecipeCallback(action, 1, resultData);
    }

    private void SendRecipeCallback(RemRecipeChangedAction action, int ticket,  RemRecipeResultData resultData)
    {
        // Ticket 0 is reported as Script; every other ticket, including 1 from the public
        // overload, is reported as Client.
        var source = ticket == 0 ? RemRecipeChangedSource.Script : RemRecipeChangedSource.Client;
        var remRecipeCallbackData = new RemRecipeCallbackData()
        {
            Action = action,
            Result = resultData,
            Source = source
        };
        // Nothing is sent when no callback is set.
        this.RecipeCallback?.Invoke([remRecipeCallbackData]);
    }

    /// <summary>
    /// Completion of a read from process into the buffer. Values come from GetRecipeMemberValues,
    /// and IsRecipeActionSucceeded decides whether any values are read at all.
    /// </summary>
    public void OnGetRecipeDone2(
        int requestId,
        RaldeRen.Server.Interop.REC_FILE_INFO RecipeFile,
        int lMemberCount,
        IntPtr pMemberResults,
        RaldeRen.Server.Interop.REC_CLASS_INFO RecipeInfo,
        uint dwError)
    {
        if (!m_bIsConnected)
        {
            return;
        }
        var nTicket = (requestId >> 20) & 0xFFF;
        var nRecipeId = requestId & 0xFFFFF;
        // find recipe name
        string sRecipeName = ID2Recipe(nRecipeId);

        // The member error code produced here becomes the last fallback for members without
        // another error.
        var success = dwError.ToGetRecipeSuccess(out var memberErrorCode);
        var action = RecipeInfo.ToActionAsyncResult(RecipeFile, sRecipeName, success, this.GetRecipeMemberValues(nRecipeId, pMemberResults.ToArray<RECIPE_MEMBER_RESULT>(lMemberCount), dwError.IsRecipeActionSucceeded(), memberErrorCode));
        // The key includes the action, so a completion only matches a pending request of the same
        // kind.
        if (this.SetPendingRecipeRequestResult(requestId, RemRecipeChangedAction.ReadProcessToBuffer, action))
        {
            return;
        }
        this.EnqueueEventAction("OnGetRecipeDone->RecipeTriggered", _ =>
        {
            this.SendRecipeCallback(RemRecipeChangedAction.ReadProcessToBuffer, nTicket, action);
        });
    }
	/// <summary>
	/// Completion of a load from file into the buffer. Unlike the read, no fallback member error
	/// code is passed, so members without another error get the default enum value.
	/// </summary>
	public void OnLoadRecipeDone2(int requestId, 
		RaldeRen.Server.Interop.REC_FILE_INFO RecipeFile,
		int lMemberCount,
		IntPtr pMemberResults, 
		RaldeRen.Server.Interop.REC_CLASS_INFO RecipeInfo, 
		uint dwError)
	{
        if (!m_bIsConnected)
            return;
        var nTicket = (requestId >> 20) & 0xFFF;
        var nRecipeId = requestId & 0xFFFFF;

        // find recipe name
        string sRecipeName = ID2Recipe(nRecipeId);

        // This conversion yields no member error code, unlike the get, set and send conversions.
        var success = dwError.ToLoadRecipeSuccess();
        var action = RecipeInfo.ToActionAsyncResult(RecipeFile, sRecipeName, success, this.GetRecipeMemberValues(nRecipeId, pMemberResults.ToArray<RECIPE_MEMBER_RESULT>(lMemberCount), dwError.IsRecipeActionSucceeded()));
        if (this.SetPendingRecipeRequestResult(requestId, RemRecipeChangedAction.LoadFileToBuffer, action))
        {
            return;
        }
        this.EnqueueEventAction("RecipeTriggered", _ =>
        {
            this.SendRecipeCallback(RemRecipeChangedAction.LoadFileToBuffer, nTicket, action);
        });
    }

	/// <summary>
	/// Completion of a save. The result never carries member entries, whatever lMemberCount and
	/// pMemberResults hold.
	/// </summary>
	public void OnSaveRecipeDone2(
        int requestId,
        RaldeRen.Server.Interop.REC_FILE_INFO RecipeFile,
		int lMemberCount,
		IntPtr pMemberResults, 
		RaldeRen.Server.Interop.REC_CLASS_INFO RecipeInfo, 
		uint dwError)
	{
        if (!m_bIsConnected)
            return;
        var nTicket = (requestId >> 20) & 0xFFF;
        var nRecipeId = requestId & 0xFFFFF;

        // find recipe name
        string sRecipeName = ID2Recipe(nRecipeId);

        var success = dwError.ToSaveRecipeSuccess();
        RemRecipeResultData action = RecipeInfo.ToActionAsyncResult(RecipeFile, sRecipeName, success, Array.Empty<RemRecipeMemberResult>());
        if (this.SetPendingRecipeRequestResult(requestId, RemRecipeChangedAction.Save, action))
        {
            return;
        }
        this.EnqueueEventAction("OnSaveRecipeDone->RecipeTriggered", _ =>
        {
            this.SendRecipeCallback(RemRecipeChangedAction.Save, nTicket, action);
        });
	}

	/// <summary>
	/// Completion of a write from buffer to process, handled like a set, with member results from
	/// GetRecipeMemberResults.
	/// </summary>
	public void OnSendRecipeDone2(
        int requestId,
        RaldeRen.Server.Interop.REC_FILE_INFO RecipeFile,
		int lMemberCount,
		IntPtr pMemberResults, 
		RaldeRen.Server.Interop.REC_CLASS_INFO RecipeInfo, 
		uint dwError)
	{
		if (!m_bIsConnected)
			return;
        var nTicket = (requestId >> 20) & 0xFFF;
        var nRecipeId = requestId & 0xFFFFF;

        // find recipe name
        string sRecipeName = ID2Recipe(nRecipeId);

        var success = dwError.ToSendRecipeSuccess(out var memberErrorCode);
        var action = RecipeInfo.ToActionAsyncResult(RecipeFile, sRecipeName, success, this.GetRecipeMemberResults(nRecipeId, pMemberResults.ToArray<RECIPE_MEMBER_RESULT>(lMemberCount), memberErrorCode));
        if (this.SetPendingRecipeRequestResult(requestId, RemRecipeChangedAction.WriteBufferToProcess, action))
        {
            return;
        }
        this.EnqueueEventAction("OnSendRecipeDone->RecipeTriggered", _ =>
        {
            this.SendRecipeCallback(RemRecipeChangedAction.WriteBufferToProcess, nTicket, action);
        });
    }

    /// <summary>
    /// Completes the awaited request registered under (requestId, recipeAction) and reports whether
    /// it did. TryRemove lets each entry complete only once, so a second notification for the same
    /// key returns false and falls back to the callback. Related ids in overallIds are completed
    /// first with null, and each of them also handles its own related ids recursively.
    /// </summary>
    private bool SetPendingRecipeRequestResult(
        int requestId,
        RemRecipeChangedAction recipeAction,
        RemRecipeResultData resultData)
    {
        if (this.recipeCompletionSources.TryRemove((requestId, recipeAction), out var tuple))
        {
            if (tuple.overallIds != null)
            {
                foreach (var id in tuple.overallIds)
                {
                    this.SetPendingRecipeRequestResult(id, recipeAction, null);
                }
            }
            // A null result is replaced by a NoBufferedValues result that names the pending class.
            // If TrySetResult reports false, the caller still sends a callback.
            return tuple.tcs.TrySetResult(resultData ?? new RemRecipeResultData()
            {
                Class = tuple.className, Error = RemRecipeActionSuccess.NoBufferedValues
            });
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Maps a class lock change to event arguments and raises RecipeLockChangedEvent on the event
    /// queue. It returns early when disconnected or when no handler is attached, so no work is
    /// queued in those cases.
    /// </summary>
    public void OnRecipeLockChanged(int lClassID, LOCK_STATE LockState)
    {
        if (!m_bIsConnected || RecipeLockChangedEvent == null)
        {
            return;
        }
        var args = new RemRecipeLockChangedEventArgs()
        {
            ClassName = ID2Recipe(lClassID),
        };
        // Only a lock held by this client reports ClientIdText as owner. A lock held elsewhere
        // reports the fixed text "other", and any unlisted state counts as unlocked with an empty
        // owner.
        switch (LockState)
        {
            case LOCK_STATE.LOCKED_FOR_ME:
                args.Locked = true;
                args.Owner = this.ClientIdText;
                break;
            case LOCK_STATE.LOCKED_FOR_ANOTHER:
                args.Locked = true;
                args.Owner = "other";
                break;
            case LOCK_STATE.UNLOCKED:
            default:
                args.Locked = false;
                args.Owner = string.Empty;
                break;
        }
        this.EnqueueEventAction("OnRecipeLockChanged", _ =>
        {
            // The sender is the argument the queue passes to the action, not this instance.
            this.RecipeLockChangedEvent(_, args);
        });
    }

    /// <summary>
    /// Second interface version of the notification, handled identically.
    /// </summary>
    public void OnRecipeLockChanged2(int lClassID, LOCK_STATE LockState)
    {
        this.OnRecipeLockChanged(lClassID, LockState);
    }

    /// <summary>
    /// Get database internal ID for the recipe
    /// </summary>
    /// <param name="strName">name of the recipe, like "Orange Juice"</param>
    /// <returns>returns the id of the recipe and zero of not known</returns>
    private int Recipe2ID(string strName)
    {
        if (!this.Caches.Recipes.TryGetId(strName, out var result))
        {
            return 0;
        }
        return result;
    }
    /// <summary>
    /// Get the recipe name for the database internal ID
    /// </summary>
    /// <param name="nID">database internal ID of the recipe</param>
    /// <returns>returns the name of the recipe and an empty string if not known</returns>
    private string ID2Recipe(int nID)
    {
        if (!this.Caches.Recipes.TryGetName(nID, out var result))
        {
            return string.Empty;
        }
        return result;
    }

    /// <summary>
    /// Fills Caches.Archives with each enumerated archive and its trend name-to-id map, and does
    /// nothing without a trend browser or once the cache reports Created. An archive whose trend
    /// enumeration throws is skipped and not added, while the others still load. An archive with
    /// zero trends is still added with an empty map.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    private void InitTrendClient()
    {
        if (m_TrendBrowser == null || this.Caches.Archives.Created)
            return;

        try
        {
            var iCount = m_TrendBrowser.EnumArchives(out IntPtr psArchives, out IntPtr plIDs);
            // A non-positive count adds nothing to the cache.
            if (iCount <= 0)
                return;

            var strNames = ComHelper<string>.PtrToArrayFree(psArchives, iCount);
            var ids = ComHelper<int>.PtrToArrayFree(plIDs, iCount);

            for (var i = 0; i < iCount; i++)
            {
                var list = new Archive
                {
                    nID = ids[i],
                    strName = strNames[i],
                };
                try
                {
                    // The same out variables are reused for trend names and ids; the archive
                    // arrays were already converted above.
                    var cnt = m_TrendBrowser.EnumTrends(list.nID, out psArchives, out plIDs);
                    if (cnt > 0)
                    {
                        var names = ComHelper<string>.PtrToArrayFree(psArchives, cnt);
                        var vids = ComHelper<int>.PtrToArrayFree(plIDs, cnt);

                        for (var j = 0; j < cnt; j++)
                            list.TrendCache.Add(names[j], vids[j]);
                    }
                    Caches.Archives.Add(list);
                }
                catch (Exception)
                {
                    //ignoring this exception
                }
            }
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            // This one COM error code is passed over silently; every other COM failure and any
            // other exception is logged.
            if (ex.ErrorCode != unchecked((int)0x8000000A))
                SystemLog("InitTrendClient", ex);
        }
        catch (Exception ex)
        {
            SystemLog("InitTrendClient", ex);
        }
    }

    void ExitTrendClient()
    {
    }

    /// <summary>
    /// Starts the named archive. The method returns false for a missing control interface, an
    /// unresolved name, a nonzero status or an exception, and the exception goes to CheckServer.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool StartArchive(string strArchive)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            // A zero id is treated as an unresolved name, so no server call is made.
            if (lID == 0)
                return false;

            // A zero status from the control interface means success.
            return m_TrendControl.Start(lID) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("StartArchive", ex);
        }

        return false;
    }

    /// <summary>
    /// Follows the StartArchive pattern but calls Stop.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool StopArchive(string strArchive)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.Stop(lID) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("StopArchive", ex);
        }

        return false;
    }

    /// <summary>
    /// Follows the StartArchive pattern but calls Reset on the archive.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool ResetArchive(string strArchive)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.Reset(lID) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("ResetArchive", ex);
        }

        return false;
    }
    
    /// <summary>
    /// Reads the archive file path through the data interface; any failure returns an empty string,
    /// not null.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public string GetArchivePath(string strArchive)
    {
        if (m_TrendData == null)
            return "";

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return "";

            return m_TrendData.GetFilePath(lID);
        }
        catch (System.Exception ex)
        {
            CheckServer("GetArchivePath", ex);
        }
        return "";
    }

    /// <summary>
    /// Sets the archive file path through the control interface; it returns true only on a zero
    /// status.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool SetArchivePath(string strArchive, string strNewPath)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.SetFilePath(lID, strNewPath) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("SetArchivePath", ex);
        }

        return false;
    }

    /// <summary>
    /// Reads the redundancy path; failures give an empty string, as in GetArchivePath.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public string GetArchiveBackUpPath(string strArchive)
    {
        if (m_TrendData == null)
            return "";

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return "";

            return m_TrendData.GetRedundancyPath(lID);
        }
        catch (System.Exception ex)
        {
            CheckServer("GetArchiveBackUpPath", ex);
        }
        return "";
    }

    /// <summary>
    /// Writes the redundancy path and returns false on any failure.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool SetArchiveBackUpPath(string strArchive, string strNewPath)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.SetRedundancyPath(lID, strNewPath) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("SetArchiveBackUpPath", ex);
        }

        return false;
    }

    /// <summary>
    /// Switches the listed trends of one archive online or offline in a single call, and a null
    /// trend list fails at once. Trends2IDs turns the names into ids, which are marshalled to an
    /// unmanaged array and passed to FreeArray with the same length after the call.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool SetTrendState(string strArchive, string[] strTrends, bool bOnline)
    {
        if (m_TrendData == null || strTrends == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            var pIds = ComHelper<int>.ArrayToPtr(Trends2IDs(lID, strTrends));
            // The cookie is reinterpreted as uint without an overflow check, and the flag goes as
            // 1 or 0.
            var bRetVal = m_TrendData.TrendOnline(unchecked((uint)m_TrendCookie), lID, strTrends.Length, pIds, bOnline ? 1 : 0) == 0;
            ComHelper<int>.FreeArray(pIds, strTrends.Length);
            return bRetVal;
        }
        catch (System.Exception ex)
        {
            CheckServer("SetTrendState", ex);
        }
        
        return false;
    }

    /// <summary>
    /// Changes the archive scan time; bSaveSettings is passed as 1 or 0 and a zero status means
    /// success.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool SetArchiveScantime(string strArchive, int nScantime, bool bSaveSettings)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.SetScantime(lID, nScantime, bSaveSettings ? 1 : 0) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("SetArchiveScantime", ex);
        }

        return false;
    }

    [HandleProcessCorruptedStateExceptions]
    public string GetCurrentArchiveFile(string strArchive)
    {
        if (m_TrendData == null)
            return "";

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return "";

            // The file name arrives through the out parameter, and the status return of this call
            // is ignored.
            m_TrendData.GetCurrentFile(lID, out string sRetVal);
            return sRetVal;
        }
        catch (System.Exception ex)
        {
            CheckServer("GetCurrentArchiveFile", ex);
        }

        return "";
    }

    /// <summary>
    /// Asks the control interface for a new archive file and returns true only on a zero status.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool SetNextArchiveFile(string strArchive, string strFile)
    {
        if (m_TrendControl == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendControl.NewFile(lID, strFile) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("SetNextArchiveFile", ex);
        }

        return false;
    }

    /// <summary>
    /// Lists archive names live from the trend browser instead of the cache. A zero count gives
    /// null, not an empty array. The id array is passed to FreeArray because only names are
    /// returned, and the same COM error code as in InitTrendClient is not reported.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public string[] EnumArchives()
    {
        if (m_TrendBrowser == null)
            return null;

        try
        {
            IntPtr psNames, plIDs;
            var iCount = m_TrendBrowser.EnumArchives(out psNames, out plIDs);
            if (iCount == 0)
                return null;

            ComHelper<int>.FreeArray(plIDs, iCount);
            return ComHelper<string>.PtrToArrayFree(psNames, iCount);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            if (ex.ErrorCode != unchecked((int)0x8000000A))
                CheckServer("EnumArchives", ex);
        }
        catch(System.Exception ex)
        {
            CheckServer("EnumArchives", ex);
        }
        return null;
    }
    
    /// <summary>
    /// Lists the trend names of one archive live from the browser; an unresolved archive or a zero
    /// count gives null.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public string[] EnumTrends(string strArchive)
    {
        if (m_TrendBrowser == null)
            return null;
        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return null;

            IntPtr psNames, plIDs;
            var iCount = m_TrendBrowser.EnumTrends(lID, out psNames, out plIDs);
            if (iCount == 0)
                return null;

            ComHelper<int>.FreeArray(plIDs, iCount);
            return ComHelper<string>.PtrToArrayFree(psNames, iCount);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            if (ex.ErrorCode != unchecked((int)0x8000000A))
                CheckServer("EnumTrends", ex);
        }
        catch (System.Exception ex)
        {
            CheckServer("EnumTrends", ex);
        }
        return null;
    }

    /// <summary>
    /// A nonzero status from EnumFiles and a zero count both give null.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public string[] EnumArchiveFiles(string strArchive)
    {
        if (m_TrendData == null)
            return null;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return null;

            var iCount = 0;
            if (m_TrendData.EnumFiles(lID, out var files, out iCount) != 0)
            {
                return null;
            }
            
            if (iCount == 0)
            {
                return null;
            }

            return ComHelper<string>.PtrToArrayFree(files, iCount);
        }
        catch (System.Exception ex)
        {
            CheckServer("EnumArchiveFiles", ex);
        }

        return null;
    }

    /// <summary>
    /// The outputs start as null so they are defined on every early return, and the range comes
    /// back as objects whose types the server decides.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public bool GetArchiveFileInfo(string strArchive, string strFile, out object xFrom, out object xTo)
    {
        xFrom = null;
        xTo = null;

        if (m_TrendData == null)
            return false;

        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return false;

            return m_TrendData.FileInfo(lID, strFile, out xFrom, out xTo) == 0;
        }
        catch (System.Exception ex)
        {
            CheckServer("GetArchiveFileInfo", ex);
        }

        return false;
    }

    /// <summary>
    /// Builds archive properties from the name/value pairs the browser returns, ignoring names not
    /// matched here, and reads the path separately from the data interface. A value that doesn't
    /// convert, such as a TextID that isn't an int, throws, so the call returns null after
    /// CheckServer.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    public RemArchiveProps GetArchiveInfo(string strArchive)
    {
        if (m_TrendBrowser == null || m_TrendData == null)
            return null;
        try
        {
            int lID = Archive2ID(strArchive);
            if (lID == 0)
                return null;

            var iCount = m_TrendBrowser.ArchiveInfo(lID, out var names, out var values);
            // Zero pairs give null instead of empty properties.
            if (iCount == 0)
            {
                return null;
            }
            var sNames = ComHelper<string>.PtrToArrayFree(names, iCount);
            var xValues = ComHelper<object>.PtrToArrayFree(values, iCount);

            var archive = new RemArchiveProps();
            for (var i = 0; i < sNames.Length; i++)
            {
                if (sNames[i] == "Name")
                    archive.Name = xValues[i].ToString();
                else if (sNames[i] == "FileName")
                    archive.File = xValues[i].ToString();
                else if (sNames[i] == "TextID")
                    archive.TextID = ((int)xValues[i]).ToLocalizabelKey();
                else if (sNames[i] == "XVar")
                    archive.XItem = xValues[i].ToString();
                else if (sNames[i] == "SampleMode")
                    archive.SampleMode = (RemSampleModes)Convert.ToInt32(xValues[i]);
                else if (sNames[i] == "ScanTime")
                    archive.ScanTime = Convert.ToInt32(xValues[i]);
                else if (sNames[i] == "MaxSamples")
                    archive.MaxSamples = Convert.ToInt32(xValues[i]);
            }

            archive.Path = m_TrendData.GetFilePath(lID);
            return archive;
        }
        catch (System.Exception ex)
        {
            CheckServer("GetArchiveInfo", ex);
        }
        return null;
    }
}
