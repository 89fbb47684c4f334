using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using RevitLog;

namespace IxroBex.FailureHandling
{
    /// <summary>
    /// 通过编辑错误声明消除错误的方式进行预处理
    /// </summary>
    public class FailurePreproccessor : IFailuresPreprocessor
    {
        ///-----------------------------------------------------------------
        /// <summary>
        /// 	PreprocessFailures
        /// </summary>
        /// <param name="failuresAccessor">
        ///           Interface provides access to all the current failures
        ///           in Addin pipeline.
        ///           Users can request current failures list, warnings, errors,
        ///           resolutions and resolve all or any subset of them.
        ///           Users can also provide any deferred resolution as a return result </param>
        /// 
        /// <returns>
        ///           Returns current failures preproccessing result.
        ///           It defines what actions should Revit Failures Mechanism
        ///           follow after Application hook is executed:
        ///            - Execute normal message handling procedure. Library user should return
        ///              <para>FailureProcessingResult.Continue</para>
        ///              <para>if no failures were resolved inside Addin.</para>
        ///            - Proceed with roll back. This will revert a transaction to the state
        ///              prior to the transaction start. Usually handler resolution which
        ///              unconditionally cancels the transaction, e.g. if mission critical failure has occurred,
        ///              will simplify the problem resolution for the user before message pop-up.
        ///              To use this option library user should return
        ///              <para>FailureProcessingResult.ProceedWithRollBack.</para>
        /// </returns>
        /// <remarks>
        ///         if you directly edit the failed elements, please do not return ProceedWithRollBack that will be roll back your edits.
        /// </remarks>
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            // An empty failure list needs no handling, so Revit's normal message procedure runs
            // unchanged.
            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            if (failureMessages.Count == 0)
            {
                return FailureProcessingResult.Continue;
            }
            else
            {
                String transactionName = failuresAccessor.GetTransactionName();
                // Only transactions named exactly "Rebar" are handled here, and the match is
                // case-sensitive; every other transaction falls through to Continue.
                if (transactionName.Equals("Rebar"))
                {
                    // Warnings are deleted with DeleteWarning and none is resolved; an error is
                    // left to Revit's default handling.
                    foreach (FailureMessageAccessor failure in failureMessages)
                    {
                        if (failure.GetSeverity() != FailureSeverity.Warning)
                        {
                            return FailureProcessingResult.Continue;
                        }
                        failuresAccessor.DeleteWarning(failure);
                    }
                    // Returning ProceedWithCommit commits the transaction without showing a
                    // message box, which is why the warnings were removed first.
                    return FailureProcessingResult.ProceedWithCommit;   // Commit 
                }
                // A named transaction other than "Rebar" keeps all of its failures for Revit's
                // default handling.
                return FailureProcessingResult.Continue;
            }
        }
    }
}
