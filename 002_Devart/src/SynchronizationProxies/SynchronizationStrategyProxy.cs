/*
 * Adapts the comparison engine's direct data sync strategy to the sync interfaces by forwarding
 * each call to one wrapped instance. That instance is resolved from the comparison service's own
 * container, so it is built with the engine's registrations. Each event subscription is recorded
 * both in a local delegate field and on the wrapped strategy. Inserts pass through, while deletes
 * and updates throw NotSupportedException. Deinitialize clears the local event fields before
 * deinitializing the wrapped strategy.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;
using Devart.Shell;

// ReSharper disable once CheckNamespace
namespace SynchronizationProxies
{
	/// <summary>
	/// Exposes the comparison engine's direct data sync strategy through the sync interfaces so the
	/// data generator can insert generated rows straight into the target. Every member forwards to
	/// the wrapped instance.
	/// </summary>
	internal class SynchronizationStrategyProxy : IDataDirectSynchronizationStrategy, IDataSynchronizationStrategy, ISynchronizationStrategy, IScriptSynchronizationStrategy
	{
		/// <summary>
		/// The wrapped strategy, fixed at construction. Every property value and operation lives
		/// here, so the proxy keeps no copies of settings.
		/// </summary>
		private readonly DataDirectSynchronizationStrategy _concrete;
		/// <summary>
		/// Holds the serializer from the most recent Initialize call; each call replaces it.
		/// </summary>
		private IDataSerializer _dataSerializer;

		public SynchronizationStrategyProxy(IIocContainer container)
		{
			Devart.Guard.ArgumentNotNull(container, nameof(container));
			// Resolution goes through two containers: the outer one supplies IComparisonService,
			// and that service's Container supplies the concrete strategy.
			this._concrete = container.Resolve<IComparisonService>().Container.Resolve<DataDirectSynchronizationStrategy>();
		}

		/// <summary>
		/// The local field mirrors every handler added or removed through the proxy. Handlers are
		/// also attached to the wrapped strategy, so its raises reach them directly.
		/// </summary>
		private event EventHandler<OutputMessageEventArgs> _output;
		public event EventHandler<OutputMessageEventArgs> Output
		{
			add
			{
				_output += value;
				_concrete.Output += value;
			}
			remove
			{
				_output -= value;
				_concrete.Output -= value;
			}
		}

		/// <summary>
		/// Same dual bookkeeping as Output: handlers go to both the local field and the wrapped
		/// strategy's Progress event.
		/// </summary>
		private event EventHandler<Devart.SytaTor.ProgressEventArgs> _progress;
		public event EventHandler<Devart.SytaTor.ProgressEventArgs> Progress 
		{
			add
			{
				_progress += value;
				_concrete.Progress += value;
			}
			remove
			{
				_progress -= value;
				_concrete.Progress -= value;
			}
		}

		/// <summary>
		/// Same dual bookkeeping as Output, applied to the wrapped strategy's Error event.
		/// </summary>
		private event EventHandler<ComparisonErrorEventArgs> _error;
		public event EventHandler<ComparisonErrorEventArgs> Error{
			add
			{
				_error += value;
				_concrete.Error += value;
			}
			remove
			{
				_error -= value;
				_concrete.Error -= value;
			}
		}

		/// <summary>
		/// Getters and setters write straight through with no caching, so a value set here reads
		/// back from the wrapped strategy.
		/// </summary>
		public Devart.SytaTor.IDataConnectionSupport SourceConnectionSupport 
		{
			get
			{
				return _concrete.SourceConnectionSupport;
			}
			set
			{
				_concrete.SourceConnectionSupport = value;
			}
		}

		public Devart.SytaTor.IDataConnectionSupport TargetConnectionSupport 
		{
			get
			{
				return _concrete.TargetConnectionSupport;
			}
			set
			{
				_concrete.TargetConnectionSupport = value;
			}
		}

		public string Name
		{
			get
			{
				return _concrete.Name;
			}
			set
			{
				_concrete.Name = value;
			}
		}

		public string SourceSchema
		{
			get
			{
				return _concrete.SourceSchema;
			}
			set
			{
				_concrete.SourceSchema = value;
			}
		}

		public string TargetSchema
		{
			get
			{
				return _concrete.TargetSchema;
			}
			set
			{
				_concrete.TargetSchema = value;
			}
		}

		/// <summary>
		/// Read-only flags forward to the wrapped strategy. The proxy keeps no cancellation or
		/// error state of its own.
		/// </summary>
		public bool CancelRequested
		{
			get
			{
				return _concrete.CancelRequested;
			}
		}

		public bool IgnoreAllErrors
		{
			get
			{
				return _concrete.IgnoreAllErrors;
			}
		}

		public string OperationStatus
		{
			get
			{
				return _concrete.OperationStatus;
			}
			set
			{
				_concrete.OperationStatus = value;
			}
		}

		public IOptionGroup Options 
		{
			get
			{
				return _concrete.Options;
			}
			set
			{
				_concrete.Options = value;
			}
		}

		public bool Silent
		{
			get
			{
				return _concrete.Silent;
			}
		}

		public Devart.SytaTor.IScriptBuilder ScriptBuilder
		{
			get
			{
				return _concrete.ScriptBuilder;
			}
		}

		public void PreProcessObjects()
		{
			_concrete.PreProcessObjects();
		}

		public void PostProcessObjects()
		{
			_concrete.PostProcessObjects();
		}

		public void PreProcessObject(IComparisonObject comparisonObject)
		{
			_concrete.PreProcessObject(comparisonObject);
		}

		public void PostProcessObject(IComparisonObject comparisonObject)
		{
			_concrete.PostProcessObject(comparisonObject);
		}

		/// <summary>
		/// The local event fields are nulled first, and only then is the wrapped strategy
		/// deinitialized.
		/// </summary>
		public void Deinitialize()
		{
			_output = null;
			_progress = null;
			_error = null;
			_concrete.Deinitialize();
		}

		/// <summary>
		/// The serializer is stored and then handed unchanged to the wrapped strategy.
		/// </summary>
		public void Initialize(Devart.SytaTor.Compare.Cache.IDataSerializer dataSerializer)
		{
			this._dataSerializer = dataSerializer;
			_concrete.Initialize(dataSerializer);
		}

		public void DisableObjects(string schema, IDictionary<Devart.SytaTor.IDbTable, IList<Devart.SytaTor.IDbColumn>> tableKeyColumnsMap)
		{
			this._concrete.DisableObjects(schema, tableKeyColumnsMap);
		}

		public void EnableObjects(string schema, IDictionary<Devart.SytaTor.IDbTable, IList<Devart.SytaTor.IDbColumn>> tableKeyColumnsMap)
		{
			this._concrete.EnableObjects(schema, tableKeyColumnsMap);
		}

		public IRecordsCache OpenCacheForReading(string cacheName, System.Guid cacheId)
		{
			return _concrete.OpenCacheForReading(cacheName, cacheId);
		}

		public void OutputFinishMessage(bool success, int count, int total)
		{
			_concrete.OutputFinishMessage(success, count, total);
		}

		public void ProcessCustomAction(StatementType statementType)
		{
			_concrete.ProcessCustomAction(statementType);
		}

		public void ProcessObjectsBeforeTransaction(ICollection<Devart.SytaTor.IDbTable> processingObjects)
		{
			_concrete.ProcessObjectsBeforeTransaction(processingObjects);
		}

		public void ProcessObjectsAfterTransaction(ICollection<Devart.SytaTor.IDbTable> tables)
		{
			_concrete.ProcessObjectsAfterTransaction(tables);
		}

		public void ProcessDdlTriggers(string schema, bool enable, IList<string> targetEnabledDdlTriggers, int timeout)
		{
			_concrete.ProcessDdlTriggers(schema, enable, targetEnabledDdlTriggers, timeout);
		}

		/// <summary>
		/// Inserts are the only row-level operation forwarded. All storages and the cache are
		/// passed through as given.
		/// </summary>
		public void ProcessInserts(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage,
			ISyncRecordsStorage targetStorage)
		{
			_concrete.ProcessInserts(schema, comparisonObject, recordsCache, sourceStorage, targetStorage);
		}

		/// <summary>
		/// Throws NotSupportedException for any input, so callers working through this proxy must
		/// not request deletes.
		/// </summary>
		public void ProcessDeletes(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage,
			ISyncRecordsStorage targetStorage, ISyncRecordsStorage extraStorage)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Throws NotSupportedException for any input, so updates cannot be run through this proxy.
		/// </summary>
		public void ProcessUpdates(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage storage)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Forwarded as is. The proxy adds no check that SetSessionOptions and
		/// RestoreSessionOptions are called in pairs.
		/// </summary>
		public void SetSessionOptions()
		{
			_concrete.SetSessionOptions();
		}

		public void RestoreSessionOptions()
		{
			_concrete.RestoreSessionOptions();
		}

		/// <summary>
		/// Forwarded as is; CancelRequested reads the wrapped strategy's flag rather than anything
		/// stored in the proxy.
		/// </summary>
		public void Cancel()
		{
			_concrete.Cancel();
		}

		public void GenerateScriptHeader(IProductInfo productInfo)
		{
			_concrete.GenerateScriptHeader(productInfo);
		}
	}
}
