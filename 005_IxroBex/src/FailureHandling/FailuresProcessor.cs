using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using RevitLog;

namespace IxroBex.FailureHandling
{
    /// <summary>
    /// 通过修复解答方式对错误进行预处理
    /// </summary>
    public class FailuresProcessor : IFailuresProcessor
    {
        /// <summary>
        /// 	Dismiss
        /// </summary>
        /// 
        /// <param name="document">
        ///           The notifier informing about the end of failure
        ///           resolution process </param>
        public void Dismiss(Document document)
        {
            
        }
        ///-----------------------------------------------------------------
        /// <summary>
        /// 	ProcessFailures
        /// </summary>
        /// <param name="failuresAccessor">
        ///           Interface provides access to all the current failures
        ///           in Addin pipeline.
        ///           Users can request current failures list, warnings, errors,
        ///           resolutions and resolve all or any subset of them.
        ///           Users can also provide any deferred resolution as a return result </param>
        /// 
        /// <returns>
        ///           Returns current failures processing result.
        ///           It defines what actions should Revit Failures Mechanism
        ///           follow after Application hook is executed:
        ///            - Execute normal message handling procedure. Library user should return
        ///              <para>FailureProcessingResult.Continue</para>
        ///              <para>if no failures were resolved inside Addin.</para>
        ///            - Proceed with commit. This will successfully commit a current transaction
        ///              and no message box will follow. Library user should return
        ///              <para>FailureProcessingResult.ProceedWithCommit</para>
        ///              <para>if all failures were resolved during Addin execution.</para>
        ///            - Proceed with roll back. This will revert a transaction to the state
        ///              prior to the transaction start. Usually handler resolution which
        ///              unconditionally cancels the transaction, e.g. if mission critical failure has occured,
        ///              will simplify the problem resolution for the user before message pop-up.
        ///              To use this option library user should return
        ///              <para>FailureProcessingResult.ProceedWithRollBack.</para>
        ///              </returns>
        /// 
        /// <remarks>
        ///           You should not call a commit(), rollback() or start() methods for the transaction
        ///           in the process of failures processing which is currently running.
        ///           This will cause an infinite recursion which will ended with program crash. 
        /// </remarks>
        public FailureProcessingResult ProcessFailures(FailuresAccessor failuresAccessor)
        {
            // With no failures there is nothing to resolve, so Revit's normal procedure runs.
            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            if (failureMessages.Count == 0)
            {
                return FailureProcessingResult.Continue;
            }
            else
            {
                String transactionName = failuresAccessor.GetTransactionName();
                // Only a transaction named exactly "Error_FailuresProcessor" is handled; any other
                // name leaves its failures to Revit's default handling.
                if (transactionName.Equals("Error_FailuresProcessor"))
                {
                    foreach (FailureMessageAccessor failure in failureMessages)
                    {
                        // ResolveFailure applies each message's current resolution, so it acts on
                        // errors that cannot simply be deleted like warnings.
                        failuresAccessor.ResolveFailure(failure);                   
                    }
                    // ProceedWithCommit is returned after every message has been resolved, and the
                    // transaction then commits with no message box.
                    return FailureProcessingResult.ProceedWithCommit;   // Commit 
                }
                return FailureProcessingResult.Continue;
            }
        }        
    }
}
