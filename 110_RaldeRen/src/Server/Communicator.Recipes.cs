/*
 * Exposes the runtime server's recipe subsystem to remote clients by wrapping the COM recipe
 * interfaces held in m_Recipe, m_RecipeInfo and m_RecipeInfo2. Each call first resolves the class
 * name to a numeric id through Recipe2ID. It then places item handles and values in native buffers
 * with ComHelper, calls the COM method (usually with m_RecipeCookie cast to uint), and turns the
 * returned buffers back into managed arrays of remote result types. When m_RecipeInfo2 is present,
 * it is used in preference to m_RecipeInfo for notes, change history and file metadata. Exceptions
 * go to CheckServer and become null, false, zero, an empty string or an error result instead of
 * reaching the caller. The three async methods hand their COM call to InvokeRecipeAcionAsync as a
 * lambda, and SetRecipeValues pushes its outcome to other communicators through
 * SendCallbackToOthersAction.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.CommunicatorExtensions;
using RaldeRen.Runtime.Internals;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server
{
    public partial class Communicator : IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3,
        IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWEMEvents, IVWRecipeEvents2, ITrendEvents
    {
        /// <summary>
        /// Loads a recipe file into the class buffer. The COM call is not made here: it is wrapped
        /// in a lambda that InvokeRecipeAcionAsync runs with a recipe server object and a request
        /// id that the helper supplies. The static ticket field, the RecipeLoaded action, the class
        /// and its subclasses are passed alongside. The normalized flag becomes 1 or 0 because
        /// LoadRecipe2 takes an integer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemRecipeActionAsyncResult> LoadRecipeAsync(string strClass, string[] subClasses, string strLocation, string strFile, bool bNormalized)
        {
            return InvokeRecipeAcionAsync(s_loadRecipeTicket, RemRecipeChangedAction.RecipeLoaded, strClass, subClasses, 
                (recSvr, requestId) => recSvr.LoadRecipe2((uint)m_RecipeCookie, requestId, strLocation, strFile, bNormalized ? 1 : 0));
        }

        /// <summary>
        /// Saves the class buffer to a file through the same helper, reported as the
        /// SaveBufferToFile action. No subclasses are passed. bForceReplace and bNormalized both
        /// reach SaveRecipe2 as 1 or 0.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemRecipeActionAsyncResult> SaveRecipeAsync(string strClass, string strLocation, string strFile, string strDescription, bool bForceReplace, bool bNormalized)
        {
            return InvokeRecipeAcionAsync(s_saveRecipeTickets, RemRecipeChangedAction.SaveBufferToFile, strClass, null, 
                (recSvr, requestId) => recSvr.SaveRecipe2((uint)m_RecipeCookie, requestId, strLocation, strFile, strDescription, bForceReplace ? 1 : 0, bNormalized ? 1 : 0));
        }

        /// <summary>
        /// Same pattern as loading, but the lambda calls SendRecipe and the action passed along is
        /// Sent.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemRecipeActionAsyncResult> SendRecipeAsync(string strClass, string[] subClasses, string strLocation, string strFile, bool bNormalized)
        {
            return InvokeRecipeAcionAsync(s_sendRecipeTickets, RemRecipeChangedAction.Sent, strClass, subClasses,
                (recSvr, requestId) => recSvr.SendRecipe((uint)m_RecipeCookie, requestId, strLocation, strFile, bNormalized ? 1 : 0));
        }

        /// <summary>
        /// Returns only the last-loaded-to-buffer entry from LastKnownValues and discards the other
        /// outputs. Both m_Recipe and m_RecipeInfo2 must be set. The
        /// HandleProcessCorruptedStateExceptions attribute, placed on most public methods here,
        /// lets the catch block receive corrupted-state exceptions raised inside the native server
        /// under .NET Framework, so they reach CheckServer and yield a fallback value instead of
        /// going unhandled.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeInfoDetails GetLastRecipeLoadedToBuffer(string recipeClassName)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null || m_RecipeInfo2 == null)
                return null;

            REC_FILE_INFO rec_file_info;

            try
            {
                // Throughout this file a class id of 0 is treated as an unknown class, and the
                // method gives up before any COM call.
                var classId = Recipe2ID(recipeClassName);
                if (classId == 0)
                    return null;

                m_RecipeInfo2.LastKnownValues(classId, out _, out _, out rec_file_info, out _, out _);
                return rec_file_info.ToRecipeInfoDetails();
            }
            catch (Exception ex)
            {
                CheckServer(nameof(IsExistingRecipe), ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a snapshot of one class: the last recipe saved to file, the last sent to the
        /// process and the last loaded into the buffer. It adds the two pending-change flags from
        /// the class info. The current values that LastKnownValues also returns are received but
        /// not passed on.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeClassInfo GetLastKnownValues(string recipeClassName)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null || m_RecipeInfo2 == null)
                return null;

            REC_FILE_INFO lastFromFile;
            REC_FILE_INFO lastSentToProcess;
            REC_FILE_INFO lastLoadedToBuffer;
            REC_CLASS_INFO classInfo;
            try
            {
                var classId = Recipe2ID(recipeClassName);
                if (classId == 0)
                    return null;

                object curValues;
                m_RecipeInfo2.LastKnownValues(classId, out lastFromFile, out lastSentToProcess, out lastLoadedToBuffer, out classInfo, out curValues);

                return new RemRecipeClassInfo() {
                    Class = recipeClassName,
                    LastRecipeLoadedToBuffer = lastLoadedToBuffer.ToRecipeInfoDetails(),
                    LastRecipeSavedToFile = lastFromFile.ToRecipeInfoDetails(),
                    LastRecipeSentToProcess = lastSentToProcess.ToRecipeInfoDetails(),
                    HasChangesForFile = classInfo.bHasChangesForFile,
                    HasChangesForPlc = classInfo.bHasChangesForPLC
                };
            }
            catch (Exception ex)
            {
                CheckServer(nameof(IsExistingRecipe), ex);
                return null;
            }
        }

        /// <summary>
        /// Any nonzero result from IsExistingRecipeFile counts as present. A missing server, an
        /// unknown class and an exception all give false, so false does not tell absence apart from
        /// failure.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool IsExistingRecipe(string strClass, string strLocation, string strFile)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return false;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return false;

                return m_Recipe.IsExistingRecipeFile(
                    classId,
                    strLocation,
                    strFile) != 0;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(IsExistingRecipe), ex);
            }

            return false;
        }

        /// <summary>
        /// Returns the recipe path the COM server reports for the class. A missing server, an
        /// unknown class and an exception all return an empty string.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string GetDefaultRecipePath(string strClass)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return "";

            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return "";
                return m_Recipe.GetRecipePath(classId);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetDefaultRecipePath), ex);
            }
            return "";
        }

        /// <summary>
        /// Unlike IsExistingRecipe, success here means a COM return code of exactly 0. Any other
        /// code, an unknown class or an exception gives false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool DeleteRecipe(string strClass, string strLocation, string strFile)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return false;

            try
            {
                var classId = Recipe2ID(strClass);
                if (classId == 0)
                    return false;
                return m_Recipe.DeleteRecipe(classId, strLocation, strFile) == 0;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(DeleteRecipe), ex);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public string[] EnumRecipes(string strClass, string strLocation, out string[] strDescriptions)
        {
            // Cleared first so that every early exit, including a missing server, leaves the
            // descriptions null.
            strDescriptions = null;

            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;
                IntPtr hItems, hDescriptions;
                // The COM call returns an entry count and two native buffers. A count of zero or
                // less returns null without reading them, so an empty location yields null rather
                // than an empty array.
                var cnt = m_Recipe.EnumRecipeFiles(classId, strLocation, out hItems, out hDescriptions);
                if (cnt <= 0)
                    return null;
                // Both buffers are read with the same count, so description i always belongs to
                // file name i.
                var result = ComHelper<string>.PtrToArrayFree(hItems, cnt);
                strDescriptions = ComHelper<string>.PtrToArrayFree(hDescriptions, cnt);
                return result;
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // bad recipes (eg. new variables added after creation of classes) cause an error in directory listing
                // this is fixed with this error code
                if (comEx.ErrorCode != -2147483638)
                    CheckServer(nameof(EnumRecipes), comEx);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(EnumRecipes), ex);
            }
            return null;
        }

        /// <summary>
        /// Sets the recipe default values. 
        /// </summary>
        internal RemRecipeResultData SetRecipeDefaultValues(RecipeExt recipe)
        {
            // Builds parallel name and value arrays, one slot per recipe item, then writes them
            // all in a single SetRecipeValues call under the recipe's name.
            var items = new string[recipe.Items.Count];
            var values = new object[recipe.Items.Count];
            for (var index = 0; index < recipe.Items.Count; index++)
            {
                var item = recipe.Items[index];
                object value;
                // GetItemInfo supplies the item's type, which is used only to convert the default
                // value; its out value is ignored.
                var type = GetItemInfo(item.Name, out value);
                items[index] = item.Name;
                // When a type is known, the default is converted with ConvertType using a null
                // second argument; otherwise the raw default is sent. An item that is not a
                // RecipeItemExt passes null as its default.
                values[index] = type != null ? type.ConvertType((item as RecipeItemExt)?.DefaultValue, null) : (item as RecipeItemExt)?.DefaultValue;
            }
            return SetRecipeValues(recipe.Name, items, values);
        }

        /// <summary>
        /// Writes values into a class buffer and reports an outcome for each member. strItems and
        /// values are paired by index and the count comes from strItems, so values is read at every
        /// index of strItems and needs at least that many entries.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeResultData SetRecipeValues(string strClass, string[] strItems, object[] values)
        {
            // A missing server or a null array gives an UnknownError result rather than null, so
            // every path returns an object that carries the class name.
            if (m_Recipe == null || strItems == null || values == null)
                return new RemRecipeResultData { Error = RemRecipeActionSuccess.UnknownError, Class = strClass };

            try
            {
                var classId = Recipe2ID(strClass);
                if (classId == 0)
                    return new RemRecipeResultData { Error = RemRecipeActionSuccess.NoRecipeClass, Class = strClass };

                var cnt = strItems.Length;
                var hItems = new int[cnt];
                for (var i = 0; i < cnt; i++)
                    hItems[i] = (int)GetItemHandle(strItems[i]);

                // Handles and values go into native buffers for the call, and both are freed right
                // after it with the same count.
                var pItems = ComHelper<int>.ArrayToPtr(hItems);
                var pValues = ComHelper<object>.ArrayToPtr(values);

                var memberErrors = (uint[])null;
                // ToSetRecipeValuesSuccess maps the raw COM return code to an action outcome. This
                // outcome is used only when no member error array comes back.
                var error = m_Recipe.SetRecipeValues(
                    (uint)m_RecipeCookie,
                    classId,
                    strItems.Length,
                    pItems,
                    pValues,
                    out IntPtr pOutMemberError).ToSetRecipeValuesSuccess();

                ComHelper<int>.FreeArray(pItems, cnt);
                ComHelper<object>.FreeArray(pValues, cnt);

                // A null pointer means no member errors were reported. Otherwise the buffer holds
                // one code per item, in input order.
                memberErrors = (pOutMemberError != IntPtr.Zero) 
                    ? ComHelper<uint>.PtrToArrayFree(pOutMemberError, cnt)
                    : null;

                // Each item becomes one of two entries. A failure entry holds only its name and
                // mapped code. A value entry, used when the code is Succeeded or there is no error
                // array, echoes the value that was sent.
                var memberResults = strItems.Select((name, i) =>
                {
                    var memberErrorCode = memberErrors?[i].ToRecipeMemberErrorCode() ?? RemRecipeMemberErrorCode.Succeeded;
                    if (memberErrorCode != RemRecipeMemberErrorCode.Succeeded)
                        return new RemRecipeMemberResult { VariableName = name, ErrorCode = memberErrorCode };
                    else
                        return new RemRecipeValue { ErrorCode = memberErrorCode, Value = values[i], VariableName = name };
                }).ToArray();

                // These defaults apply when m_RecipeInfo2 is absent. In that case Details stays
                // null and the change flags keep their default values.
                REC_FILE_INFO curFile = default(REC_FILE_INFO);
                REC_CLASS_INFO rec_class_info = default(REC_CLASS_INFO);
                if (m_RecipeInfo2 != null)
                    m_RecipeInfo2.LastKnownValues(classId, out _, out _, out curFile, out rec_class_info, out _);

                var details = m_RecipeInfo2 != null ? curFile.ToRecipeInfoDetails() : null;
                var hasChangesForFile = rec_class_info.bHasChangesForFile;
                var hasChangesForPlc = rec_class_info.bHasChangesForPLC;

                // Any non-null member error array marks the whole result HasMemberErrors, even if
                // none of its entries maps to a failure. For two items whose codes both map to
                // Succeeded, Error is still HasMemberErrors.
                var result = new RemRecipeResultData {
                    Error = (memberErrors != null) ? RemRecipeActionSuccess.HasMemberErrors : error,
                    MemberResults = memberResults,
                    Class = strClass,
                    Details = details,
                    HasChangesForFile = hasChangesForFile,
                    HasChangesForPlc = hasChangesForPlc
                };

                // Passes this ClientId and a delegate to SendCallbackToOthersAction. Each
                // communicator that runs the delegate sends a SetDefaults recipe callback carrying
                // this same result object. This happens after every successful write, not only
                // default writes, and is skipped when no action is set.
                SendCallbackToOthersAction?.Invoke(
                    ClientId,
                    delegate (Communicator com)
                    {
                        com.SendRecipeCallback(RemRecipeChangedAction.SetDefaults, result);
                    });

                return result;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(SetRecipeValues), ex);
            }
            // Reached only after an exception has been handed to CheckServer.
            return new RemRecipeResultData { Error = RemRecipeActionSuccess.UnknownError, Class = strClass };
        }

        /// <summary>
        /// Reads the current buffer values of the named members in one call. Handles are built and
        /// placed in a native buffer as in SetRecipeValues, and that buffer is freed right after
        /// the call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeValue[] GetRecipeValues(string strClass, string[] strItems)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null || strItems == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;
                var cnt = strItems.Length;
                var hItems = new int[cnt];
                for (int i = 0; i < cnt; i++)
                    hItems[i] = (int)GetItemHandle(strItems[i]);
                var pItems = ComHelper<int>.ArrayToPtr(hItems);
                m_Recipe.GetRecipeValues(
                    (uint)m_RecipeCookie,
                    classId,
                    strItems.Length,
                    pItems,
                    out IntPtr pValues,
                    out IntPtr pOutMemberError);
                ComHelper<int>.FreeArray(pItems, cnt);

                // The returned value buffer is read with the input count, so result i always
                // belongs to strItems[i].
                var values = ComHelper<object>.PtrToArrayFree(pValues, cnt);
                var memberErrors = (pOutMemberError != IntPtr.Zero)
                    ? ComHelper<uint>.PtrToArrayFree(pOutMemberError, cnt)
                    : null;

                // Without a member error array, every entry is reported as Succeeded. With one,
                // each entry carries its mapped code but still takes whatever value came back at
                // its index.
                return strItems.Select((name, i) => new RemRecipeValue {
                    ErrorCode = memberErrors?[i].ToRecipeMemberErrorCode() ?? RemRecipeMemberErrorCode.Succeeded,
                    Value = values[i],
                    VariableName = name
                }).ToArray();
            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetRecipeValues), ex);
            }
            return null;
        }

        /// <summary>
        /// Same as GetRecipeValues, but the values come from the stored file at strLocation and
        /// strFile rather than from the buffer. The normalized flag is passed as 1 or 0.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeValue[] GetRecipeValuesFromFile(string strClass, string strLocation, string strFile, string[] strItems, bool bNormalized)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null || strItems == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;
                var cnt = strItems.Length;
                var hItems = new int[cnt];
                for (int i = 0; i < cnt; ++i)
                    hItems[i] = (int)GetItemHandle(strItems[i]);
                var pItems = ComHelper<int>.ArrayToPtr(hItems);
                m_Recipe.GetRecipeValuesFromFile(
                    (uint)m_RecipeCookie,
                    classId,
                    strLocation,
                    strFile,
                    strItems.Length,
                    pItems,
                    bNormalized ? 1 : 0,
                    out IntPtr pValues,
                    out IntPtr pOutMemberError);
                ComHelper<int>.FreeArray(pItems, cnt);

                var values = ComHelper<object>.PtrToArrayFree(pValues, cnt);
                var memberErrors = (pOutMemberError != IntPtr.Zero)
                    ? ComHelper<uint>.PtrToArrayFree(pOutMemberError, cnt)
                    : null;

                return strItems.Select((name, i) => new RemRecipeValue {
                    ErrorCode = memberErrors?[i].ToRecipeMemberErrorCode() ?? RemRecipeMemberErrorCode.Succeeded,
                    Value = values[i],
                    VariableName = name
                }).ToArray();

            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetRecipeValuesFromFile), ex);
            }
            return null;
        }

        [HandleProcessCorruptedStateExceptions]
        public string[] EnumRecipeMembers(string strClass, out uint[] hItems)
        {
            // Cleared first so every failure path leaves the handle array null.
            hItems = null;

            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;
                IntPtr pItems, pSeqNew;
                // Returns member names, and through hItems a parallel array read from the second
                // output buffer. A count of zero or less leaves both null.
                var cnt = m_Recipe.EnumRecipeMembers(classId, out pItems, out pSeqNew);
                if (cnt <= 0)
                    return null;
                hItems = ComHelper<uint>.PtrToArrayFree(pSeqNew, cnt);
                return ComHelper<string>.PtrToArrayFree(pItems, cnt);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(EnumRecipeMembers), ex);
            }
            return null;
        }

        /// <summary>
        /// Lists the names of the recipe classes known to the server. A listed class that matches
        /// no recipe returns null.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string[] EnumRecipeClasses(string strClassType)
        {
            // Starting-Stopping Runtime causes m_Recipe to be null
            if (m_Recipe == null)
                return null;
            try
            {
                IntPtr hClasses = default, hsegClass = default;
                var cnt = m_Recipe.EnumRecipeClasses("", out hClasses, out hsegClass);
                if (cnt <= 0)
                    return null;
                // The second buffer goes through PtrToArrayFree and its contents are dropped, so
                // only the names reach the caller.
                ComHelper<int>.PtrToArrayFree(hsegClass, cnt);
                return ComHelper<string>.PtrToArrayFree(hClasses, cnt);
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // if no recipes exist the method fails
                if (comEx.ErrorCode != -2147483638)
                    CheckServer(nameof(EnumRecipeClasses), comEx);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(EnumRecipeClasses), ex);
            }
            return null;
        }

        /// <summary>
        /// Resolves the class name and delegates to the id overload. That overload has no try
        /// block, so COM exceptions from it are caught here. Both paths end with the same
        /// placeholder of empty strings and DateTimeOffset.MinValue.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeFileInfo GetRecipeInfo(string strClass, string strLocation, string strFile)
        {
            try
            {
                return GetRecipeInfo(Recipe2ID(strClass), strLocation, strFile);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetRecipeInfo), ex);
            }

            return new RemRecipeFileInfo {
                Description = string.Empty, UserName = string.Empty, LastChanged = DateTimeOffset.MinValue
            };
        }

        /// <summary>
        /// When called directly with a numeric id, COM exceptions propagate to the caller. A
        /// missing server, both info interfaces missing, or an id of 0 each return the placeholder.
        /// </summary>
        public RemRecipeFileInfo GetRecipeInfo(int classId, string strLocation, string strFile)
        {
            if (m_Recipe == null || (m_RecipeInfo == null && m_RecipeInfo2 == null || classId == 0))
                return new RemRecipeFileInfo {
                    Description = string.Empty, UserName = string.Empty, LastChanged = DateTimeOffset.MinValue
                };

            var description = string.Empty;
            // The description always comes from m_Recipe. The saving user and change time come
            // from m_RecipeInfo2 when it is set, and from m_RecipeInfo otherwise.
            m_Recipe.GetRecipeFileDescription(classId, strLocation, strFile, out description);
            return new RemRecipeFileInfo {
                Description = description,
                UserName = m_RecipeInfo2 != null ? m_RecipeInfo2.WhoSavedRecipe(classId, strLocation, strFile) : m_RecipeInfo.WhoSavedRecipe(classId, strLocation, strFile),
                LastChanged = m_RecipeInfo2 != null ? m_RecipeInfo2.LastChange(classId, strLocation, strFile) : m_RecipeInfo.LastChange(classId, strLocation, strFile)
            };
        }

        /// <summary>
        /// Adds a timestamped note through whichever info interface is available, the newer one
        /// first, and returns the COM result unchanged. Every local failure path, including an
        /// unknown class and an exception, returns 0.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public int AddRecipeNote(string strClass, DateTime dtTimestamp, string strNote)
        {
            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return 0;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return 0;

                return m_RecipeInfo2 != null
                    ? m_RecipeInfo2.AddRecipeNote((uint)m_RecipeCookie, classId, dtTimestamp, strNote)
                    : m_RecipeInfo.AddRecipeNote((uint)m_RecipeCookie, classId, dtTimestamp, strNote);
            }
            catch (Exception ex)
            {
                CheckServer(nameof(AddRecipeNote), ex);
            }
            return 0;
        }

        /// <summary>
        /// Here true only means the COM call returned without throwing; the void call gives no
        /// further status.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool RemoveRecipeNote(string strClass, int nNoteID)
        {
            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return false;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return false;

                if (m_RecipeInfo2 != null)
                    m_RecipeInfo2.RemoveRecipeNote(classId, nNoteID);
                else
                    m_RecipeInfo.RemoveRecipeNote(classId, nNoteID);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(RemoveRecipeNote), ex);

            }
            return false;
        }

        /// <summary>
        /// Clears the notes of a class. Success is judged as in RemoveRecipeNote: true when the
        /// call does not throw.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool ClearRecipeNotes(string strClass)
        {
            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return false;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return false;

                if (m_RecipeInfo2 != null)
                    m_RecipeInfo2.ClearRecipeNotes(classId);
                else
                    m_RecipeInfo.ClearRecipeNotes(classId);

                return true;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(ClearRecipeNotes), ex);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public string[] GetRecipeNotes(string strClass, string strLocation, string strFile,
            string strUser, DateTime dtFrom, DateTime dtTo,
            out DateTime[] dtTimestamps, out string[] strUsers, out int[] nNoteIDs)
        {
            // The out arrays are nulled first so every early exit leaves them null.
            dtTimestamps = null;
            strUsers = null;
            nNoteIDs = null;

            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;

                // Both interfaces share the same output layout, so the out variables declared in
                // the first branch are reused by the second.
                var cnt = m_RecipeInfo2 != null
                    ? m_RecipeInfo2.GetRecipeNotes(classId, strLocation, strFile, strUser, dtFrom, dtTo,
                        out IntPtr pNoteIDs, out IntPtr pUsers, out IntPtr pDateTimes, out IntPtr pNotes)
                    : m_RecipeInfo.GetRecipeNotes(classId, strLocation, strFile, strUser, dtFrom, dtTo,
                        out pNoteIDs, out pUsers, out pDateTimes, out pNotes);

                if (cnt <= 0)
                    return null;
                // All four buffers are read with the single count, so index i of the notes, ids,
                // users and timestamps describes one note. They are read only when the count is
                // positive.
                var result = ComHelper<string>.PtrToArrayFree(pNotes, cnt);
                nNoteIDs = ComHelper<int>.PtrToArrayFree(pNoteIDs, cnt);
                strUsers = ComHelper<string>.PtrToArrayFree(pUsers, cnt);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(pDateTimes, cnt);
                return result;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetRecipeNotes), ex);
            }
            return null;
        }

        /// <summary>
        /// Clears the recorded change history of a class through the preferred info interface. True
        /// only means no exception was thrown.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool ClearRecipeChanges(string strClass)
        {
            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return false;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return false;

                if (m_RecipeInfo2 != null)
                    m_RecipeInfo2.ClearRecipeChanges(classId);
                else
                    m_RecipeInfo.ClearRecipeChanges(classId);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(ClearRecipeChanges), ex);
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        public string[] GetRecipeChanges(string strClass, string strLocation, string strFile,
            string strUser, DateTime dtFrom, DateTime dtTo,
            out DateTime[] dtTimestamps, out string[] strUsers, out object[] oldValues, out object[] newValues)
        {
            // Nulled first for the same reason as in GetRecipeNotes.
            dtTimestamps = null;
            strUsers = null;
            oldValues = null;
            newValues = null;

            if (m_RecipeInfo == null && m_RecipeInfo2 == null)
                return null;
            try
            {
                int classId = Recipe2ID(strClass);
                if (classId == 0)
                    return null;

                // Queries change history filtered by location, file, user and time range. The out
                // variables declared in the first branch serve the second branch too.
                var cnt = m_RecipeInfo2 != null
                    ? m_RecipeInfo2.GetRecipeChanges(classId, strLocation, strFile, strUser, dtFrom, dtTo, out IntPtr pUsers,
                        out IntPtr pDateTimeStamps, out IntPtr pItems, out IntPtr pOldValues, out IntPtr pNewValues)
                    : m_RecipeInfo.GetRecipeChanges(classId, strLocation, strFile, strUser, dtFrom, dtTo, out pUsers,
                        out pDateTimeStamps, out pItems, out pOldValues, out pNewValues);

                if (cnt <= 0)
                    return null;
                // Member names are returned directly. Users, timestamps and old and new values are
                // parallel out arrays of the same length, so entry i describes one change.
                var items = ComHelper<string>.PtrToArrayFree(pItems, cnt);
                strUsers = ComHelper<string>.PtrToArrayFree(pUsers, cnt);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(pDateTimeStamps, cnt);

                oldValues = ComHelper<object>.PtrToArrayFree(pOldValues, cnt);
                newValues = ComHelper<object>.PtrToArrayFree(pNewValues, cnt);
                return items;
            }
            catch (Exception ex)
            {
                CheckServer(nameof(GetRecipeChanges), ex);
            }
            return null;
        }

        /// <summary>
        /// Collects the member errors from the last recipe action on a class. GetLastRecipeError is
        /// expected to return a two-element array: a string array of names first and a uint array
        /// of codes second, matched by position.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private RemRecipeMemberResult[] GetLastRecipeMemberErrors(int lClassID)
        {
            if (m_Recipe != null)
            {
                try
                {
                    object lastErrors = null;
                    m_Recipe.GetLastRecipeError(lClassID, out lastErrors);
                    if (lastErrors is Array && ((Array)lastErrors).Length == 2)
                    {
                        var varNames = ((Array)lastErrors).GetValue(0) as string[];
                        var varErrors = ((Array)lastErrors).GetValue(1) as uint[];
                        // If either cast yields null, or varErrors is shorter than varNames, the
                        // resulting exception is swallowed below and an empty array is returned.
                        var results = new RemRecipeMemberResult[varNames.Length];
                        for (int i = 0; i < varNames.Length; i++)
                            results[i] = new RemRecipeMemberResult { VariableName = varNames[i], ErrorCode = varErrors[i].ToRecipeMemberErrorCode() };
                        return results;
                    }

                    // If the result has any other shape, every member of the class is listed with
                    // Succeeded.
                    IntPtr pItems, pSeqNew;
                    var cnt = m_Recipe.EnumRecipeMembers(lClassID, out pItems, out pSeqNew);
                    // A count of zero or less returns null, while a missing server or any
                    // exception returns an empty array, so callers must handle both.
                    if (cnt <= 0)
                        return null;
                    var memberNames = ComHelper<string>.PtrToArrayFree(pItems, cnt);
                    var memberResults = new RemRecipeMemberResult[cnt];
                    for (int i = 0; i < cnt; i++)
                        memberResults[i] = new RemRecipeMemberResult { ErrorCode = RemRecipeMemberErrorCode.Succeeded, VariableName = memberNames[i] };
                    return memberResults;
                }
                catch
                {
                }
            }
            return Array.Empty<RemRecipeMemberResult>();
        }
    }
}
