#region Namespaces
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Threading;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Timers;

#endregion


namespace Caltenix.Cache
{
    /// <summary>
    /// A key/value store whose entries expire after a per-entry span; one one-shot timer is armed
    /// for the earliest recorded expiry, and each firing removes every due entry and re-arms for
    /// the next.
    /// </summary>
    public class CacheInternal : IDictionary
    {
        System.Timers.Timer timer;
        /// <summary>
        /// Guards ht and the entries in it; writers take it for inserts, removals, clears and
        /// expiry sweeps, and readers take it for lookups and copies.
        /// </summary>
        private ReaderWriterLock rwl = new ReaderWriterLock();
        private Hashtable ht = new Hashtable();

        /// <summary>
        /// Lifetime used by the Insert and Add overloads that take no span; the constructors can
        /// replace it.
        /// </summary>
        TimeSpan tsd = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Default for whether reading an entry pushes its expiry forward again.
        /// </summary>
        bool autors = true;
        /// <summary>
        /// Expiry, in DateTime ticks, that the timer is currently armed for; zero means nothing is
        /// pending.
        /// </summary>
        long lastticks = 0;

        public CacheInternal(){}
        public CacheInternal( TimeSpan tsdefault ){ tsd=ValidateTimeSpan(tsdefault);}
        /// <summary>
        /// Chains to the span constructor so the span is validated before autoReset is stored.
        /// </summary>
        public CacheInternal( TimeSpan tsdefault , bool autoReset ):this(tsdefault){ autors = autoReset; }
 

        /// <summary>
        /// Created lazily on first scheduling; AutoReset false makes it fire once per Start, so
        /// each SetTimeout call has to start it again.
        /// </summary>
        private void EnsureTimer(){
          if(timer==null){
            timer = new System.Timers.Timer();
            timer.BeginInit();
            timer.Elapsed+=new System.Timers.ElapsedEventHandler(HandleElapsed);
            timer.AutoReset=false;
            timer.Enabled = false;
            timer.EndInit();
          }
        }
        /// <summary>
        /// Rejects zero and negative spans such as TimeSpan.Zero; only the constructor default goes
        /// through this check.
        /// </summary>
        private static TimeSpan ValidateTimeSpan(TimeSpan ts){
          if(ts.Ticks<=0) throw new ArgumentOutOfRangeException("ValidateTimeSpan failed");
            return ts;
        }

        /// <summary>
        /// Re-arms the timer only when nothing is pending or the new expiry is earlier, so a later
        /// expiry never postpones an earlier one.
        /// </summary>
        private void SetTimeout(long ticks)
        {
          if(lastticks==0 || ticks<lastticks){
            lastticks=ticks;//do not lock
            EnsureTimer();
            if(timer.Enabled) timer.Stop(); 
            // Converts absolute ticks to a delay from now, e.g. an expiry 2.5 s ahead gives
            // Interval 2500; an expiry already past gives a negative span, which Math.Max clamps
            // to 1 ms so the sweep runs almost at once.
            TimeSpan ts = (new DateTime( ticks )).Subtract(DateTime.Now );
            timer.Interval = Math.Max(1,ts.TotalMilliseconds);
            timer.Start();
          }
        }


        /// <summary>
        /// Expiry sweep, raised on a timer thread; it holds the writer lock so lookups and inserts
        /// wait while due entries are found and removed.
        /// </summary>
        private void HandleElapsed(object sender, System.Timers.ElapsedEventArgs args ){
          rwl.AcquireWriterLock(-1);
          try{
            // Clearing the pending mark first lets SetTimeout below accept the next minimum, which
            // is later than the expiry that just fired and would otherwise be rejected.
            lastticks=0;
            ArrayList toDelete = new ArrayList();
            long now = DateTime.Now.Ticks;
            long min=long.MaxValue;

            // Splits entries into due ones and the earliest remaining expiry; removal waits for
            // the second loop because a Hashtable cannot be changed while its Values are being
            // enumerated.
            foreach( object o in ht.Values ){
              Entry e = (Entry)o;
              if(e.timeoutticks<=now) toDelete.Add(e);
              else min=Math.Min(min,e.timeoutticks);
            }
            // When no entry remains, the timer stays stopped until the next insert schedules it.
            if(min!=long.MaxValue) SetTimeout(min);

            foreach(object o in toDelete){  
              Entry e = (Entry)o;
              ht.Remove(e.key);
            }
          }finally{
              rwl.ReleaseWriterLock();
          }
          
        }

        /// <summary>
        /// Sets the new expiry to now plus the entry's own lifetime, e.g. 10 minutes after this
        /// call, and pulls the timer earlier if needed.
        /// </summary>
        private void ResetEntryExpires( Entry e ){
          long t = e.eachticks+DateTime.Now.Ticks;
          e.timeoutticks =t;
          SetTimeout(t);
        }

        /// <summary>
        /// Each entry is stamped with its expiry at creation, so the timer already covers it when
        /// it goes into the table.
        /// </summary>
        private Entry CreateEntry( object key, object value, TimeSpan ts, bool reset ){
          Entry e = new Entry(key, value, ts.Ticks,reset);
          ResetEntryExpires(e);
          return e;
        }

        /// <summary>
        /// Entries with reset set get a fresh expiry on every read; the others keep the expiry from
        /// their last write.
        /// </summary>
        private object GetEntryValue( Entry e ){
           if(e.reset) lock(rwl){ ResetEntryExpires(e); }
           return e.value;
        }
        /// <summary>
        /// A write restarts the lifetime whatever the reset flag says.
        /// </summary>
        private void SetEntryValue( Entry e, object value){ 
          ResetEntryExpires(e);
          e.value = value; 
        }
       
        /// <summary>
        /// Returns null for a missing key, for one already swept, and for a stored null value
        /// alike.
        /// </summary>
        public object this[object key]{
          get{ 
            if(key==null) throw new ArgumentNullException("key");
            rwl.AcquireReaderLock(-1);
            try{
              object o = ht[key];
              if(o == null) return null;
              Entry e = (Entry)o;
              return GetEntryValue(e);
            }finally{
              rwl.ReleaseReaderLock();
            }
          }
          // Setting through the indexer overwrites any existing entry, using the default span and
          // reset flag.
          set{ Insert(key,value); }
        }

        public void Insert(object key, object value ) { Insert(key,value,tsd);}
        public void Insert(object key, object value, TimeSpan ts ){ Insert(key, value, ts, autors); }
        /// <summary>
        /// An absolute time becomes a span from now with reset off, so reads do not extend it; a
        /// time already past makes the entry due at the next sweep.
        /// </summary>
        public void Insert(object key, object value, DateTime dt ){ Insert(key, value, dt.Subtract(DateTime.Now),false);}
        public void Insert(object key, object value, TimeSpan ts, bool autoReset ){
          if(key==null) throw new ArgumentNullException("key");
          rwl.AcquireWriterLock(-1);
          try{
            object o = ht[key];
            // A new key gets a fresh Entry; an existing one is updated in place, taking the new
            // span and reset flag and restarting its expiry.
            if(o == null) ht[key] = CreateEntry(key, value, ts, autoReset );
            else { Entry e = (Entry)o; e.eachticks = ts.Ticks; e.reset = autoReset; SetEntryValue(e,value); }
          }finally{
            rwl.ReleaseWriterLock();
          }
        }
        /// <summary>
        /// Holding the writer lock across the check and the Insert keeps another thread from adding
        /// the same key in between; ReaderWriterLock lets the same thread take the writer lock
        /// again inside Insert.
        /// </summary>
        public void Add( object key, object value ){ 
            rwl.AcquireWriterLock(-1);
            try{ if(ht.Contains(key)) throw new ArgumentException("key");
            Insert(key,value);}finally{ rwl.ReleaseWriterLock(); }}
        public void Add( object key, object value, DateTime dt ){ 
            rwl.AcquireWriterLock(-1);
            try{ if(ht.Contains(key)) throw new ArgumentException("key");
            Insert(key, value, dt ); }finally{ rwl.ReleaseWriterLock(); }}
        public void Add( object key, object value, TimeSpan ts ){ 
            rwl.AcquireWriterLock(-1);
            try{ if(ht.Contains(key)) throw new ArgumentException("key");
            Insert(key, value, ts ); }finally{ rwl.ReleaseWriterLock(); }}
        public void Add( object key, object value, TimeSpan ts, bool autoReset ){ 
            rwl.AcquireWriterLock(-1);
            try{ if(ht.Contains(key)) throw new ArgumentException("key");
            Insert( key, value, ts, autoReset ); }finally{ rwl.ReleaseWriterLock(); }}

        /// <summary>
        /// Removing or clearing leaves the timer armed; the sweep then simply finds fewer entries.
        /// </summary>
        public void Remove( object key ){
          rwl.AcquireWriterLock(-1);
          try{ ht.Remove(key); }finally{
            rwl.ReleaseWriterLock();
          }
        }

        public void Clear(){
          rwl.AcquireWriterLock(-1);
          try{ ht.Clear(); }finally{
            rwl.ReleaseWriterLock();
          }
        }

        //keys and values snapshot
        public object[] CopyKeys(){
          rwl.AcquireReaderLock(-1);
          try{
            object[] a = new object[ht.Keys.Count];
            ht.Keys.CopyTo(a,0);
            return a;
          }finally{
            rwl.ReleaseReaderLock();
          }
        }

        /// <summary>
        /// Copies the stored values, not the Entry wrappers, into a new array under the reader
        /// lock.
        /// </summary>
        private object[] ValuesInternal{
          get{
            rwl.AcquireReaderLock(-1);
            try{
              ArrayList a = new ArrayList();
              foreach(Entry e in ht.Values){
                a.Add(e.value);
              }
              return a.ToArray();
            }finally{
              rwl.ReleaseReaderLock();
            }
          }
        }

        public object[] CopyValues(){ return ValuesInternal; }
        
        public int Count{ get{return ht.Count; }}
        public bool Contains(object key){return ht.Contains(key);}

        public ICollection Values{ get{ return ValuesInternal; }}
        public ICollection Keys{ get{ return CopyKeys(); }}

        /// <summary>
        /// Builds a detached key-to-value table so enumeration and CopyTo are unaffected by inserts
        /// or sweeps that happen afterwards.
        /// </summary>
        private Hashtable Snapshot(){
          rwl.AcquireReaderLock(-1);
          try{
            Hashtable h = new Hashtable();
            foreach(DictionaryEntry d in ht) h[d.Key] = ((Entry)d.Value).value;
            return h;
          }finally{
            rwl.ReleaseReaderLock();
          }
        }

        #region IDictionary Members

        bool IDictionary.IsReadOnly
        {
            get { return ((IDictionary)ht).IsReadOnly; }
        }

        bool IDictionary.IsFixedSize
        {
            get { return ((IDictionary)ht).IsFixedSize; }
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return Snapshot().GetEnumerator() ;
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            Snapshot().CopyTo (array,index);
        }

        bool ICollection.IsSynchronized
        {
            get { return ((ICollection)ht).IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)ht).SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)Snapshot()).GetEnumerator() ;
        }

        #endregion

        /// <summary>
        /// Holds a value with its lifetime and expiry; the key is kept so the sweep can remove an
        /// entry it found through ht.Values.
        /// </summary>
        class Entry{
          public object key, value;
          public bool reset;
          public long eachticks;//to reset from now
          /// <summary>
          /// Absolute expiry in DateTime.Now ticks, compared against the current ticks in
          /// HandleElapsed.
          /// </summary>
          public long timeoutticks;
          public Entry( object k, object v, long t, bool r ){
            key = k; value = v; eachticks = t; reset = r;
          }
        }
    }


}
