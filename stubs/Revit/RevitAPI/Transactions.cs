// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB), not the real thing: transactions, transaction groups and failure handling.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Imitates Revit transactions over the stub Document's undo journal; failure handling runs
    /// only the preprocessor, with no user dialog.
    /// </summary>
    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3 }
    public enum FailureProcessingResult { Continue = 0, ProceedWithRollBack = 1, ProceedWithCommit = 2 }

    public class GuidEnum
    {
        public GuidEnum(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }

    public class FailureDefinitionId : GuidEnum
    {
        public FailureDefinitionId(Guid guid) : base(guid) { }
    }

    public enum FailureSeverity { Warning = 1, Error = 2 }

    public class FailureMessageAccessor : IDisposable
    {
        readonly FailureDefinitionId m_id;
        readonly FailureSeverity m_severity;
        internal FailureMessageAccessor(FailureDefinitionId id, FailureSeverity severity) { m_id = id; m_severity = severity; }
        public FailureDefinitionId GetFailureDefinitionId() => m_id;
        public FailureSeverity GetSeverity() => m_severity;
        public void Dispose() { }
    }

    public class FailuresAccessor : IDisposable
    {
        readonly Document m_doc;
        readonly string m_name;
        internal FailuresAccessor(Document doc, string name) { m_doc = doc; m_name = name; }
        public string GetTransactionName() => m_name;
        public IList<FailureMessageAccessor> GetFailureMessages() => m_doc.m_failures.ToList();
        /// <summary>
        /// Removes any message, errors included, where Revit's DeleteWarning accepts only warnings.
        /// </summary>
        public void DeleteWarning(FailureMessageAccessor failure) => m_doc.m_failures.Remove(failure);
        public void ResolveFailure(FailureMessageAccessor failure) => m_doc.m_failures.Remove(failure);
        public void Dispose() { }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public interface IFailuresProcessor
    {
        void Dismiss(Document document);
        FailureProcessingResult ProcessFailures(FailuresAccessor data);
    }

    public class FailureHandlingOptions : IDisposable
    {
        internal IFailuresPreprocessor m_pre;
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { m_pre = preprocessor; return this; }
        public void Dispose() { }
    }

    /// <summary>One open Transaction per document; RollBack undoes what was made, deleted or set since Start.</summary>
    public class Transaction : IDisposable
    {
        readonly Document m_doc;
        readonly string m_name;
        TransactionStatus m_status = TransactionStatus.Uninitialized;
        int m_mark;
        FailureHandlingOptions m_options = new FailureHandlingOptions();
        public Transaction(Document document, string name) { m_doc = document; m_name = name; }
        public TransactionStatus GetStatus() => m_status;
        public FailureHandlingOptions GetFailureHandlingOptions() => m_options;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => m_options = options;
        public TransactionStatus Start()
        {
            if (m_status != TransactionStatus.Uninitialized) throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            if (m_doc.m_tx != null) throw new Exceptions.InvalidOperationException("Starting a new transaction is not permitted. Another transaction is already open.");
            m_doc.m_tx = this;
            m_doc.m_failures.Clear();
            m_mark = m_doc.m_undo.Count;
            return m_status = TransactionStatus.Started;
        }
        public TransactionStatus Commit()
        {
            if (m_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            // failures posted while the transaction ran go to the preprocessor first
            var r = FailureProcessingResult.Continue;
            if (m_options.m_pre != null) using (var fa = new FailuresAccessor(m_doc, m_name)) r = m_options.m_pre.PreprocessFailures(fa);
            if (r == FailureProcessingResult.ProceedWithRollBack) return RollBack();
            // Failures left after preprocessing, errors included, are dropped and the transaction
            // commits. Revit instead passes them on to failure processing, where an error can
            // still roll the transaction back.
            m_doc.m_failures.Clear();
            m_doc.m_tx = null;
            if (m_doc.m_groups.Count == 0) m_doc.m_undo.Clear();
            return m_status = TransactionStatus.Committed;
        }
        public TransactionStatus RollBack()
        {
            if (m_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            m_doc.Undo(m_mark);
            m_doc.m_failures.Clear();
            m_doc.m_tx = null;
            return m_status = TransactionStatus.RolledBack;
        }
        public void Dispose() { if (m_status == TransactionStatus.Started) RollBack(); }
    }

    public class TransactionGroup : IDisposable
    {
        readonly Document m_doc;
        TransactionStatus m_status = TransactionStatus.Uninitialized;
        int m_mark;
        /// <summary>
        /// The name is discarded in this stub; Revit keeps it as the group's name.
        /// </summary>
        public TransactionGroup(Document document, string name) { m_doc = document; }
        public TransactionStatus GetStatus() => m_status;
        public TransactionStatus Start()
        {
            if (m_status != TransactionStatus.Uninitialized || m_doc.m_tx != null) throw new Exceptions.InvalidOperationException("The transaction group cannot be started.");
            m_mark = m_doc.m_undo.Count;
            m_doc.m_groups.Push(this);
            return m_status = TransactionStatus.Started;
        }
        TransactionStatus End(bool keep)
        {
            if (m_status != TransactionStatus.Started || m_doc.m_tx != null || m_doc.m_groups.Peek() != this)
                throw new Exceptions.InvalidOperationException("The transaction group cannot be closed now.");
            m_doc.m_groups.Pop();
            if (!keep) m_doc.Undo(m_mark);
            else if (m_doc.m_groups.Count == 0) m_doc.m_undo.Clear();
            return m_status = keep ? TransactionStatus.Committed : TransactionStatus.RolledBack;
        }
        public TransactionStatus Commit() => End(true);
        public TransactionStatus RollBack() => End(false);
        public void Dispose()
        {
            if (m_status != TransactionStatus.Started) return;
            m_doc.m_tx?.RollBack();
            RollBack();
        }
    }
}
