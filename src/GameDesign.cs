/*
 * Loads tabular game data from one binary TextAsset under a Resources folder into typed arrays,
 * reached through a shared GameDesign instance. GameDesign owns five ClassFile groups, and each
 * group owns ClassSheet objects built with the absolute byte offset of their table in that asset.
 * When a sheet loads while its row count is zero, it opens its own BinaryReader over the asset
 * bytes and seeks to its offset. It then reads a header of two Int32 values, followed by that many
 * rows, field by field, into PropertyDetail objects. LoadAllData drives the groups in turn, and a
 * group's UnLoad clears its sheets and resets their counts so that a later Load reads again.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the five file groups as public fields. The constructor creates them eagerly, but no bytes
/// are read until LoadAllData or a group's own Load runs, so a fresh instance exposes sheets whose
/// row arrays are still null.
/// </summary>
public class GameDesign
{
    
    	/// <summary>
    	/// These five fields are set once in the constructor and reached by callers as, for
    	/// example, GameDesign.Instance._FileDesign._SheetIAP._propertyDetail. Replacing one after
    	/// loading leaves the old group's data unreachable through this object.
    	/// </summary>
    	public FileText _FileText;
    	public FileDesign _FileDesign;
    	public FileSkyDance_Challenges _FileSkyDance_Challenges;
    	public FileSkyDance_GiftBox _FileSkyDance_GiftBox;
    	public FileSkyDance_DailyQuest _FileSkyDance_DailyQuest;
    
    	/// <summary>
    	/// Prefix that GetPathLoad places before the fixed resource name. It is empty after
    	/// construction, so by default the asset is looked up under the fixed name alone.
    	/// </summary>
    	private string _pathLoad;
    
    	// Private singleton field.
    	private static volatile GameDesign _this;
    	/// <summary>
    	/// Resets the path prefix and builds every group. Group and sheet constructors only record
    	/// table offsets and do no I/O, so building an instance never touches the asset.
    	/// </summary>
    	public GameDesign()
    	{
    		SetPathLoad (string.Empty);
    		_FileText = new FileText ();
    		_FileDesign = new FileDesign ();
    		_FileSkyDance_Challenges = new FileSkyDance_Challenges ();
    		_FileSkyDance_GiftBox = new FileSkyDance_GiftBox ();
    		_FileSkyDance_DailyQuest = new FileSkyDance_DailyQuest ();
    	}
    
    	/// <summary>
    	/// Lock object for the Instance getter. As a static field with an initializer it is set
    	/// before Instance can first run, so the lock statement never receives null.
    	/// </summary>
    	private static System.Object syncRoot = new System.Object();
    	/// <summary>
    	/// Stores the prefix exactly as given, adding no separator. Every sheet takes its path from
    	/// GameDesign.Instance, not from the object that owns it, so the prefix must be set on
    	/// Instance before any Load. Example: SetPathLoad("Data/") leads sheets to load
    	/// "Data/GameDesign".
    	/// </summary>
    	public void SetPathLoad(string path)
    	{
    		_pathLoad = path;
    	}
    
    	/// <summary>
    	/// Loads the five groups one after another. Each sheet seeks to an absolute offset with a
    	/// reader of its own, so this order does not change what any table receives. It only
    	/// decides which groups have finished if an exception stops the chain partway.
    	/// </summary>
    	public void LoadAllData()
    	{
    		_FileText.Load();
    		        _FileDesign.Load();
    		        _FileSkyDance_Challenges.Load();
    		        _FileSkyDance_GiftBox.Load();
    		        _FileSkyDance_DailyQuest.Load();
    		    }
    
    	/// <summary>
    	/// Appends the fixed name to the prefix by plain concatenation. ClassSheet.Load passes the
    	/// result to Resources.Load, which expects a path relative to a Resources folder and
    	/// without a file extension. With the default empty prefix the result is "GameDesign".
    	/// </summary>
    	public string GetPathLoad()
    	{
    		return _pathLoad + "GameDesign";
    	}
    
    	// Public singleton property.
    	public static GameDesign Instance
    	{
    		// Creates the shared object on first access while holding syncRoot, so two threads
    		// arriving together still end up with a single instance. Later calls take the lock,
    		// find the field set and return it unchanged.
    		get 
    		{
    			lock (syncRoot) 
    			{
    				// The null test sits inside the lock, so only the first thread to enter runs
    				// the constructor.
    				if (_this == null)
    					_this = new GameDesign ();
    			}
    			// The field is volatile, so this read after the lock sees the instance written by
    			// whichever thread created it.
    			return _this;
    		}
    		set {}
    	}
    	/// <summary>
    	/// Base for the five groups: Load does nothing on its own, and UnLoad forces a garbage
    	/// collection. Each group overrides both, calling base.Load before its sheets and
    	/// base.UnLoad after them.
    	/// </summary>
    	public class ClassFile
    	{
        	    public ClassFile ()
        	    {
        	    }
        	
        	    /// <summary>
        	    /// Left empty. Every group calls it before loading its sheets, so shared work
        	    /// placed here would run ahead of any table read.
        	    /// </summary>
        	    public virtual void Load()
        	    {
        	
        	    }
        	
        	    /// <summary>
        	    /// GC.Collect forces a full blocking collection of all generations. Groups call
        	    /// this after nulling their sheets' arrays, so the rows just released can be
        	    /// reclaimed. Unloading several groups runs one collection per group.
        	    /// </summary>
        	    public virtual void UnLoad()
        	    {
        	        System.GC.Collect();
        	    }
        	   }
    	
        	   /// <summary>
        	   /// Reads the header format shared by all tables and leaves the reader positioned on
        	   /// the first row for the derived Load. Subclasses read their rows and close the
        	   /// reader. They rely on UnLoad to reset the counts that gate the next header read.
        	   /// </summary>
        	   public class ClassSheet
        	   {
        	        /// <summary>
        	        /// Absolute offset of the table's header inside the asset. The owning group's
        	        /// constructor passes it in, and every Load uses it unchanged.
        	        /// </summary>
        	        protected int beginByte;
        	        /// <summary>
        	        /// Set by Load and consumed by the derived Load, which reads rows from where
        	        /// the header read stopped and closes the reader once the rows are done.
        	        /// </summary>
        	        protected BinaryReader reader;
        	        /// <summary>
        	        /// First header Int32, kept as read. It plays no part in how many rows are
        	        /// read, and UnLoad sets it back to 0.
        	        /// </summary>
        	        public int totalAtribute;
        	        /// <summary>
        	        /// Second header Int32: the row count that each derived Load uses to size its
        	        /// array. Zero doubles as the not-loaded marker, since Load reads the header
        	        /// only while this is 0 and UnLoad restores it.
        	        /// </summary>
        	        public int totalData;
        	        public ClassSheet (int beginByte)
        	        {
        	            // Only the offset is stored here. Both counts start at 0, which marks the
        	            // sheet as not yet loaded.
        	            this.beginByte = beginByte;
        	            totalAtribute = 0;
        	            totalData = 0;
        	        }
        	
        	        /// <summary>
        	        /// Opens the asset, seeks to beginByte and reads the header, but only when
        	        /// totalData is 0. Otherwise the reader and counts are left exactly as they
        	        /// are.
        	        /// </summary>
        	        public virtual void Load()
        	        {
        	            // A table whose header gives zero rows keeps totalData at 0, so every
        	            // later Load opens the asset and reads that header again.
        	            if(totalData == 0)
        	            {
        	                // Resources.Load returns null when nothing is found at the path. The
        	                // form.bytes access then throws a NullReferenceException that ends the
        	                // whole load chain.
        	                TextAsset form = Resources.Load<TextAsset>(GameDesign.Instance.GetPathLoad());
        	                // Each load builds a new stream and reader over the asset bytes, so
        	                // sheets hold independent read positions and never move each other's.
        	                MemoryStream m = new MemoryStream(form.bytes);
        	                reader = new BinaryReader(m);
        	                // Example: with beginByte 97, the header fills bytes 97 to 104 and the
        	                // first row begins at byte 105. An offset at or past the end of the
        	                // data leaves nothing to read, and the ReadInt32 that follows throws
        	                // EndOfStreamException.
        	                reader.BaseStream.Seek(beginByte, SeekOrigin.Begin);
        	                // BinaryReader decodes each header value as a little-endian 32-bit
        	                // integer, totalAtribute first and totalData second.
        	                totalAtribute = reader.ReadInt32();
        	                // After this read the reader sits exactly 8 bytes past beginByte,
        	                // where the derived Load expects the first row to begin.
        	                totalData = reader.ReadInt32();
        	            }
        	        }
        	
        	        /// <summary>
        	        /// Only the counts are reset here. Derived overrides clear their arrays first
        	        /// and call this last, so the next Load reads the header again.
        	        /// </summary>
        	        public virtual void UnLoad()
        	        {
        	            totalAtribute = 0;
        	            totalData = 0;
        	        }
        	    }
        	
        	    /// <summary>
        	    /// Common base for every row type. It has no members, so each PropertyDetail
        	    /// declares all of its own columns.
        	    /// </summary>
        	    public class ClassProperty
        	    {
        	        public ClassProperty()
        	        {
        	        }
        	   }
			 /// <summary>
			 /// Groups four tables whose rows are two length-prefixed strings each. Their headers
			 /// sit at the lowest offsets used in the asset, 0 through 267.
			 /// </summary>
			 public class FileText : ClassFile
        	    {
        	        
        	        /// <summary>
        	        /// Assigned in the constructor and never replaced here, so these stay non-null;
        	        /// only their row arrays come and go with Load and UnLoad.
        	        /// </summary>
        	        public SheetDie_HighJump _SheetDie_HighJump;
        	        public SheetDie_MissPlatform _SheetDie_MissPlatform;
        	        public SheetDie_HitWall _SheetDie_HitWall;
        	        public SheetDie_RunToRock _SheetDie_RunToRock;
        	
        	        /// <summary>
        	        /// Each number is the absolute header offset of that table. Nothing checks them
        	        /// against the asset, so any change to the asset's layout requires matching
        	        /// changes here.
        	        /// </summary>
        	        public FileText ()
        	        {
        	            
        	            // Offset 0 places this table's header in the first 8 bytes of the asset.
        	            _SheetDie_HighJump = new SheetDie_HighJump (0);
        	            _SheetDie_MissPlatform = new SheetDie_MissPlatform (97);
        	            _SheetDie_HitWall = new SheetDie_HitWall (218);
        	            _SheetDie_RunToRock = new SheetDie_RunToRock (267);
        	            
        	        }
        	
        	        /// <summary>
        	        /// The base call does nothing. Each sheet then reads its header and rows with
        	        /// its own reader.
        	        /// </summary>
        	        public override void Load()
        	        {
        	            base.Load();
        	            
        	            // Sheets load in declaration order. Because each one seeks on its own
        	            // stream, reordering these calls changes nothing that is read.
        	            _SheetDie_HighJump.Load();
        	            _SheetDie_MissPlatform.Load();
        	            _SheetDie_HitWall.Load();
        	            _SheetDie_RunToRock.Load();
        	            
        	        }
        	
        	        /// <summary>
        	        /// Sheets are cleared before base.UnLoad, so the forced collection runs after
        	        /// all four row arrays have been released.
        	        /// </summary>
        	        public override void UnLoad()
        	        {
        	            // UnLoad on a sheet that never loaded only resets counts that are already
        	            // zero.
        	            _SheetDie_HighJump.UnLoad();
        	            _SheetDie_MissPlatform.UnLoad();
        	            _SheetDie_HitWall.UnLoad();
        	            _SheetDie_RunToRock.UnLoad();
        	
        	            base.UnLoad();
        	        }
        	        
        	        /// <summary>
        	        /// Text table starting at offset 0. Each row is read as an ID string followed
        	        /// by a Text string.
        	        /// </summary>
        	        public class SheetDie_HighJump : ClassSheet
        	        {
        	            /// <summary>
        	            /// Null until a Load finds a positive row count. After that it holds
        	            /// exactly totalData rows in file order, so index n is the n-th stored row.
        	            /// </summary>
        	            public PropertyDetail[] _propertyDetail;
        	
        	            public SheetDie_HighJump (int beginByte) : base(beginByte)
        	            {
        	                
        	            }
        	
        	            /// <summary>
        	            /// Relies on base.Load leaving the reader just past the 8-byte header. The
        	            /// rows are then read with no further seeking.
        	            /// </summary>
        	            public override void Load()
        	            {
        	                base.Load();
        	
        	                // With zero rows no array is built, so _propertyDetail keeps its prior
        	                // value, which is null after construction or UnLoad. Callers need to
        	                // check it before indexing.
        	                if (totalData > 0)
        	                {
        	                    // Sized from the header count before any row is read; the loop
        	                    // below fills every slot in order.
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        // Rows are created one by one as they are read, so a read that
        	                        // throws midway leaves the later slots null.
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Each string is a 16-bit character count followed by that
        	                        // many characters, decoded with the reader's default UTF-8
        	                        // encoding. The count is in characters, not bytes, so
        	                        // multi-byte characters take more bytes than the count.
        	                        // Example: a count of 3 followed by the bytes of "abc" gives
        	                        // "abc" and advances 5 bytes.
        	                        _propertyDetail[n].ID = new string(reader.ReadChars(reader.ReadInt16()));
        	                        // Text is read right after ID. The columns must be read in the
        	                        // order they were written, or every later value in the table
        	                        // is misaligned.
        	                        _propertyDetail[n].Text = new string(reader.ReadChars(reader.ReadInt16()));
        	                        
        	                    }
        	
        	                    // Closing the reader also closes its stream once the last row is
        	                    // read. The field still holds the closed reader until the next
        	                    // header read replaces it.
        	                    reader.Close();
        	                }
        	            }
        	
        	            /// <summary>
        	            /// Clears each row's strings, then the array, then resets the counts
        	            /// through base.UnLoad. The null test in the loop condition lets UnLoad run
        	            /// without error when nothing was loaded.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].ID = null;
        	
        	                    _propertyDetail[n].Text = null;
        	                    
        	                }
        	
        	                // Setting the field back to null restores the state before any load,
        	                // which is the value callers test before indexing.
        	                _propertyDetail = null;
        	
        	                base.UnLoad();
        	            }
        	
        	            /// <summary>
        	            /// One row of this table. Load fills its properties in the order ID, then
        	            /// Text.
        	            /// </summary>
        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public string ID {get; set;}	//Mã Nội Dung
        	            	public string Text {get; set;}	//Đã Té [Thể Loại Hành Động]
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	       }

        	        /// <summary>
        	        /// Text table at offset 97 with the same two-string rows as SheetDie_HighJump.
        	        /// Its Load and UnLoad match that class step for step.
        	        /// </summary>
        	        public class SheetDie_MissPlatform : ClassSheet
        	        {
        	            /// <summary>
        	            /// Holds the loaded rows, or null before a successful load and after
        	            /// UnLoad.
        	            /// </summary>
        	            public PropertyDetail[] _propertyDetail;

        	            public SheetDie_MissPlatform (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    // Each load that finds rows allocates a new array, replacing any
        	                    // earlier one.
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    // The loop bound is the array length, equal to totalData, so
        	                    // exactly that many rows are consumed and the reader ends just
        	                    // past this table's last row.
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Example row: a count of 2 and two characters for ID, then a
        	                        // count of 4 and four characters for Text. That takes 2 + 2 +
        	                        // 2 + 4 = 10 bytes when every character is single-byte.
        	                        _propertyDetail[n].ID = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].Text = new string(reader.ReadChars(reader.ReadInt16()));
        	                        
        	                    }

        	                    // Once closed, the reader can supply no more data, so all reads
        	                    // for this table happen inside the loop above.
        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Clears in the same order as the other sheets: strings first, then the
        	            /// array, then the base counts.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].ID = null;

        	                    _propertyDetail[n].Text = null;
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public string ID {get; set;}	//Mã Nội Dung
        	            	public string Text {get; set;}	//Hụt Hố [Mất Hồn]
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        		        /// <summary>
        		        /// Text table at offset 218, read as ID then Text strings per row, just
        		        /// like the two tables before it.
        		        /// </summary>
        		        public class SheetDie_HitWall : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetDie_HitWall (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                // base.Load seeks and reads the header only when totalData is 0. A
        		                // second Load therefore reaches the row loop with the reader left
        		                // from the first one, unless UnLoad ran in between.
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        _propertyDetail[n].ID = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].Text = new string(reader.ReadChars(reader.ReadInt16()));
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Sets ID and Text to null on each row before dropping the array;
        		            /// base.UnLoad then zeroes both counts.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].ID = null;

        		                    _propertyDetail[n].Text = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            /// <summary>
        		            /// Row type for this table, filled ID first, then Text.
        		            /// </summary>
        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string ID {get; set;}	//Mã Nội Dung
        		            	public string Text {get; set;}	//Đụng Tường [Chạm Tường]
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }

        		        /// <summary>
        		        /// Last text table, at offset 267. Its rows use the same ID-then-Text
        		        /// layout, and its header is the last one this group reads.
        		        /// </summary>
        		        public class SheetDie_RunToRock : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetDie_RunToRock (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    // As in the other text tables, the array length comes straight
        		                    // from the header, so a header count of 5 yields indices 0 to
        		                    // 4.
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // Each row consumes two 2-byte count prefixes, so it takes
        		                        // at least 4 bytes even when both strings are empty. A
        		                        // negative count makes ReadChars throw
        		                        // ArgumentOutOfRangeException.
        		                        _propertyDetail[n].ID = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].Text = new string(reader.ReadChars(reader.ReadInt16()));
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Uses the same clearing order as the other sheets and runs without
        		            /// error when _propertyDetail is null.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].ID = null;

        		                    _propertyDetail[n].Text = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string ID {get; set;}	//Mã Nội Dung
        		            	public string Text {get; set;}	//Vướn Tay [đang chạy vấp đá]
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }		    }
    		 /// <summary>
    		 /// Groups six tables that mix length-prefixed strings, 32-bit integers and 32-bit
    		 /// floats, with header offsets from 332 to 3417.
    		 /// </summary>
    		 public class FileDesign : ClassFile
        	    {
        	        
        	        /// <summary>
        	        /// Built once in the constructor. Callers index each sheet's _propertyDetail
        	        /// array after Load has filled it.
        	        /// </summary>
        	        public SheetSegment _SheetSegment;
        	        public SheetEffect _SheetEffect;
        	        public SheetTrickShot _SheetTrickShot;
        	        public SheetCharacter _SheetCharacter;
        	        public SheetConstant _SheetConstant;
        	        public SheetIAP _SheetIAP;

        	        /// <summary>
        	        /// The offsets 3405 and 3417 are 12 bytes apart, which fits the 8-byte header
        	        /// of SheetConstant followed by a single 4-byte row.
        	        /// </summary>
        	        public FileDesign ()
        	        {
        	            
        	            // Offsets in this group grow from 332 to 3417, and each sheet reads only
        	            // from its own offset onward.
        	            _SheetSegment = new SheetSegment (332);
        	            _SheetEffect = new SheetEffect (496);
        	            _SheetTrickShot = new SheetTrickShot (577);
        	            _SheetCharacter = new SheetCharacter (718);
        	            _SheetConstant = new SheetConstant (3405);
        	            _SheetIAP = new SheetIAP (3417);
        	            
        	        }
        	
        	        /// <summary>
        	        /// The base call is empty. The six sheets then load in declaration order, each
        	        /// with its own reader.
        	        /// </summary>
        	        public override void Load()
        	        {
        	            base.Load();
        	            
        	            _SheetSegment.Load();
        	            _SheetEffect.Load();
        	            _SheetTrickShot.Load();
        	            _SheetCharacter.Load();
        	            _SheetConstant.Load();
        	            _SheetIAP.Load();
        	            
        	        }
        	
        	        /// <summary>
        	        /// All six sheets are cleared before the forced collection in base.UnLoad.
        	        /// </summary>
        	        public override void UnLoad()
        	        {
        	            _SheetSegment.UnLoad();
        	            _SheetEffect.UnLoad();
        	            _SheetTrickShot.UnLoad();
        	            _SheetCharacter.UnLoad();
        	            _SheetConstant.UnLoad();
        	            _SheetIAP.UnLoad();
        	
        	            base.UnLoad();
        	        }
        	        
        	        /// <summary>
        	        /// Table at offset 332 whose rows pair a segment string with two integer
        	        /// values.
        	        /// </summary>
        	        public class SheetSegment : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;
        	
        	            public SheetSegment (int beginByte) : base(beginByte)
        	            {
        	                
        	            }
        	
        	            public override void Load()
        	            {
        	                base.Load();
        	
        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Row size is 2 + n + 4 + 4 bytes for an n-character
        	                        // single-byte segment. For example, n = 3 gives 13 bytes, so
        	                        // the reader moves 13 bytes per row.
        	                        _propertyDetail[n].segment = new string(reader.ReadChars(reader.ReadInt16()));
        	                        // speed and gravity are stored exactly as the Int32 values
        	                        // read; no scaling or conversion happens here.
        	                        _propertyDetail[n].speed = reader.ReadInt32();
        	                        _propertyDetail[n].gravity = reader.ReadInt32();
        	                        
        	                    }
        	
        	                    reader.Close();
        	                }
        	            }
        	
        	            /// <summary>
        	            /// Only segment is a reference. speed and gravity are value properties that
        	            /// go away with the array.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].segment = null;
        	                    
        	                }
        	
        	                _propertyDetail = null;
        	
        	                base.UnLoad();
        	            }
        	
        	            /// <summary>
        	            /// Row type with one string and two integers, filled in the order segment,
        	            /// speed, gravity.
        	            /// </summary>
        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public string segment {get; set;}	//id_segment
        	            	public int speed {get; set;}	//speed
        	            	public int gravity {get; set;}	//gravity
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        	        /// <summary>
        	        /// Table at offset 496 whose five columns are all strings. A row costs 10 bytes
        	        /// of count prefixes plus its characters, and no column is parsed into a number
        	        /// here.
        	        /// </summary>
        	        public class SheetEffect : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public SheetEffect (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Each column is read as an independent length-prefixed
        	                        // string. An empty one is stored as a count of 0 and becomes
        	                        // an empty string, not null.
        	                        _propertyDetail[n].Quality = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].CloudSmoke = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].DustCloud = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].SkyboxCloud = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].Shadow = new string(reader.ReadChars(reader.ReadInt16()));
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Every column is a string, so all five are set to null per row before the
        	            /// array itself is dropped.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].Quality = null;

        	                    _propertyDetail[n].CloudSmoke = null;

        	                    _propertyDetail[n].DustCloud = null;

        	                    _propertyDetail[n].SkyboxCloud = null;

        	                    _propertyDetail[n].Shadow = null;
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            /// <summary>
        	            /// Row type whose five string properties must stay in step with the read
        	            /// order in Load.
        	            /// </summary>
        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public string Quality {get; set;}	//Quality
        	            	public string CloudSmoke {get; set;}	//Cloud_Smoke
        	            	public string DustCloud {get; set;}	//Dust_Cloud
        	            	public string SkyboxCloud {get; set;}	//Skybox_Cloud
        	            	public string Shadow {get; set;}	//Shadow
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 577 whose rows interleave a string, an Int32 and a
        		        /// string.
        		        /// </summary>
        		        public class SheetTrickShot : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetTrickShot (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // type is read as text, so it is stored as a string rather
        		                        // than as a number.
        		                        _propertyDetail[n].type = new string(reader.ReadChars(reader.ReadInt16()));
        		                        // point lies between two variable-length strings. Its byte
        		                        // position in the row depends on the length of type, so it
        		                        // cannot be found without reading type first.
        		                        _propertyDetail[n].point = reader.ReadInt32();
        		                        // Example: a type of 4 characters and a text of 10, all
        		                        // single-byte, make a row of 2 + 4 + 4 + 2 + 10 = 22
        		                        // bytes.
        		                        _propertyDetail[n].text = new string(reader.ReadChars(reader.ReadInt16()));
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Clears the two string columns; point is a value property and needs
        		            /// no clearing.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].type = null;
        		                    
        		                    _propertyDetail[n].text = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string type {get; set;}	//type
        		            	public int point {get; set;}	//point
        		            	public string text {get; set;}	//text
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 718 with the widest rows: two integers, two strings,
        		        /// then six groups of coin price, trophy price and percent. The first group
        		        /// is unprefixed, and the others are numbered skin01 to skin05.
        		        /// </summary>
        		        public class SheetCharacter : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetCharacter (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // Each row has 20 numeric fields of 4 bytes and two string
        		                        // prefixes of 2 bytes, so it takes 84 bytes plus the
        		                        // characters of name and description.
        		                        _propertyDetail[n].sort_index = reader.ReadInt32();
        		                        _propertyDetail[n].status = reader.ReadInt32();
        		                        // name's count prefix sits at byte 8 of each row, after
        		                        // sort_index and status. description's prefix sits at byte
        		                        // 10 + n, where n is the byte length of name.
        		                        _propertyDetail[n].name = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].description = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].trophyBuy = reader.ReadInt32();
        		                        // ReadSingle decodes 4 bytes as a little-endian IEEE 754
        		                        // float. Every price group here is read as Int32, Int32,
        		                        // Single.
        		                        _propertyDetail[n].percent = reader.ReadSingle();
        		                        // The skin groups repeat the unnumbered group's layout. A
        		                        // new group must appear at the same position in both the
        		                        // data and this read sequence.
        		                        _propertyDetail[n].skin01_coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].skin01_trophyBuy = reader.ReadInt32();
        		                        _propertyDetail[n].percent01 = reader.ReadSingle();
        		                        _propertyDetail[n].skin02_coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].skin02_trophyBuy = reader.ReadInt32();
        		                        _propertyDetail[n].percent02 = reader.ReadSingle();
        		                        _propertyDetail[n].skin03_coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].skin03_trophyBuy = reader.ReadInt32();
        		                        _propertyDetail[n].percent03 = reader.ReadSingle();
        		                        _propertyDetail[n].skin04_coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].skin04_trophyBuy = reader.ReadInt32();
        		                        _propertyDetail[n].percent04 = reader.ReadSingle();
        		                        _propertyDetail[n].skin05_coinBuy = reader.ReadInt32();
        		                        _propertyDetail[n].skin05_trophyBuy = reader.ReadInt32();
        		                        _propertyDetail[n].percent05 = reader.ReadSingle();
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Only name and description hold references; the twenty numeric
        		            /// properties need no clearing.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].name = null;

        		                    _propertyDetail[n].description = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            /// <summary>
        		            /// Row type whose property order mirrors the read order in Load. The
        		            /// compiler does not link the two, so changing one without the other
        		            /// silently misreads every later value.
        		            /// </summary>
        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public int sort_index {get; set;}	//sort_index
        		            	public int status {get; set;}	//status
        		            	public string name {get; set;}	//Name
        		            	public string description {get; set;}	//description
        		            	public int coinBuy {get; set;}	//Coin_buy
        		            	public int trophyBuy {get; set;}	//Trophy_buy
        		            	/// <summary>
        		            	/// Read with ReadSingle, so it keeps only about seven significant
        		            	/// decimal digits.
        		            	/// </summary>
        		            	public float percent {get; set;}	//Percent
        		            	public int skin01_coinBuy {get; set;}	//Skin01_Coin_buy
        		            	public int skin01_trophyBuy {get; set;}	//Skin01_Trophy_buy
        		            	public float percent01 {get; set;}	//Skin01_Percent
        		            	public int skin02_coinBuy {get; set;}	//Skin02_Coin_buy
        		            	public int skin02_trophyBuy {get; set;}	//Skin02_Trophy_buy
        		            	public float percent02 {get; set;}	//Skin02_Percent
        		            	public int skin03_coinBuy {get; set;}	//Skin03_Coin_buy
        		            	public int skin03_trophyBuy {get; set;}	//Skin03_Trophy_buy
        		            	public float percent03 {get; set;}	//Skin03_Percen
        		            	public int skin04_coinBuy {get; set;}	//Skin04_Coin_buy
        		            	public int skin04_trophyBuy {get; set;}	//Skin04_Trophy_buy
        		            	public float percent04 {get; set;}	//Skin04_Percent
        		            	public int skin05_coinBuy {get; set;}	//Skin05_Coin_buy
        		            	public int skin05_trophyBuy {get; set;}	//Skin05_Trophy_buy
        		            	public float percent05 {get; set;}	//Skin05_Percent
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 3405 with a single integer column, so each row is
        		        /// exactly 4 bytes after the 8-byte header.
        		        /// </summary>
        		        public class SheetConstant : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetConstant (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // With one Int32 per row, a header count of 1 makes this
        		                        // loop read bytes 3413 to 3416, ending right at the next
        		                        // table's offset.
        		                        _propertyDetail[n].revive_coin = reader.ReadInt32();
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// No column holds a reference, so nothing changes per row. Dropping
        		            /// the array and resetting the counts is the whole effect.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public int revive_coin {get; set;}	//revive_coin
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 3417 of store entries: five strings and two integers per
        		        /// row. price is kept as text exactly as stored rather than parsed into a
        		        /// number.
        		        /// </summary>
        		        public class SheetIAP : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetIAP (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // The two store identifiers are read as separate strings,
        		                        // so a row can carry a different identifier for each
        		                        // store.
        		                        _propertyDetail[n].ID = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].Appstore_ID = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].Googleplay_ID = new string(reader.ReadChars(reader.ReadInt16()));
        		                        // name and value follow the three identifiers; price, a
        		                        // string, sits between the integers value and type.
        		                        _propertyDetail[n].name = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].value = reader.ReadInt32();
        		                        _propertyDetail[n].price = new string(reader.ReadChars(reader.ReadInt16()));
        		                        // A row takes 10 bytes of string prefixes plus 8 bytes for
        		                        // value and type, so 18 bytes before any characters. type
        		                        // is the last field read in each row.
        		                        _propertyDetail[n].type = reader.ReadInt32();
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Nulls the five string columns of each row; value and type are value
        		            /// properties.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].ID = null;

        		                    _propertyDetail[n].Appstore_ID = null;

        		                    _propertyDetail[n].Googleplay_ID = null;

        		                    _propertyDetail[n].name = null;

        		                    _propertyDetail[n].price = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string ID {get; set;}	//ID
        		            	public string Appstore_ID {get; set;}	//Appstore_ID
        		            	public string Googleplay_ID {get; set;}	//Googleplay_ID
        		            	public string name {get; set;}	//name
        		            	public int value {get; set;}	//value
        		            	/// <summary>
        		            	/// Kept as the stored text; whatever formatting the data holds is
        		            	/// passed through unchanged.
        		            	/// </summary>
        		            	public string price {get; set;}	//price
        		            	public int type {get; set;}	//type
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }		    }
    		 /// <summary>
    		 /// Groups four quest and achievement tables with headers from offset 3878 to 11620.
    		 /// </summary>
    		 public class FileSkyDance_Challenges : ClassFile
        	    {
        	        
        	        public Sheetquest_design _Sheetquest_design;
        	        public Sheetquest_type _Sheetquest_type;
        	        public Sheetquest_achievement_type _Sheetquest_achievement_type;
        	        public Sheetachievements _Sheetachievements;

        	        public FileSkyDance_Challenges ()
        	        {
        	            
        	            // Each offset must point at the first byte of that table's 8-byte header.
        	            // A wrong value makes ReadInt32 take the header from unrelated bytes.
        	            _Sheetquest_design = new Sheetquest_design (3878);
        	            _Sheetquest_type = new Sheetquest_type (7513);
        	            _Sheetquest_achievement_type = new Sheetquest_achievement_type (11359);
        	            _Sheetachievements = new Sheetachievements (11620);
        	            
        	        }
        	
        	        /// <summary>
        	        /// The base call is empty; the four sheets then load in declaration order.
        	        /// </summary>
        	        public override void Load()
        	        {
        	            base.Load();
        	            
        	            _Sheetquest_design.Load();
        	            _Sheetquest_type.Load();
        	            _Sheetquest_achievement_type.Load();
        	            _Sheetachievements.Load();
        	            
        	        }
        	
        	        /// <summary>
        	        /// Clears all four sheets, then forces a collection through base.UnLoad.
        	        /// </summary>
        	        public override void UnLoad()
        	        {
        	            _Sheetquest_design.UnLoad();
        	            _Sheetquest_type.UnLoad();
        	            _Sheetquest_achievement_type.UnLoad();
        	            _Sheetachievements.UnLoad();
        	
        	            base.UnLoad();
        	        }
        	        
        	        /// <summary>
        	        /// Table at offset 3878. Each row is a challenge Int32, a score_multiplier
        	        /// float, a quest_id string and a value Int32, so it takes 14 bytes plus the
        	        /// characters of quest_id.
        	        /// </summary>
        	        public class Sheetquest_design : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public Sheetquest_design (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        _propertyDetail[n].challenge = reader.ReadInt32();
        	                        // score_multiplier is read with ReadSingle, which makes it the
        	                        // only fractional column in this row.
        	                        _propertyDetail[n].score_multiplier = reader.ReadSingle();
        	                        // quest_id is stored as text. Sheetquest_type rows also begin
        	                        // with a quest_id string, but no code here links rows between
        	                        // the two tables.
        	                        _propertyDetail[n].quest_id = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].value = reader.ReadInt32();
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Only quest_id needs clearing; the three numeric properties go with the
        	            /// array.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].quest_id = null;
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public int challenge {get; set;}	//challenge
        	            	public float score_multiplier {get; set;}	//score_multiplier
        	            	public string quest_id {get; set;}	//quest_id
        	            	public int value {get; set;}	//value
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        	        /// <summary>
        	        /// Table at offset 7513 with two string columns per row, quest_id then
        	        /// quest_description.
        	        /// </summary>
        	        public class Sheetquest_type : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public Sheetquest_type (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        _propertyDetail[n].quest_id = new string(reader.ReadChars(reader.ReadInt16()));
        	                        // quest_description is read immediately after quest_id. A row
        	                        // with both strings empty still consumes 4 bytes of count
        	                        // prefixes.
        	                        _propertyDetail[n].quest_description = new string(reader.ReadChars(reader.ReadInt16()));
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Clears both strings per row, then drops the array and resets the counts
        	            /// through base.UnLoad.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].quest_id = null;

        	                    _propertyDetail[n].quest_description = null;
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public string quest_id {get; set;}	//quest_id
        	            	public string quest_description {get; set;}	//quest_description
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 11359 with the same two-string layout and the same
        		        /// property names as Sheetquest_type; only its offset differs in how it is
        		        /// read.
        		        /// </summary>
        		        public class Sheetquest_achievement_type : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public Sheetquest_achievement_type (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        _propertyDetail[n].quest_id = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].quest_description = new string(reader.ReadChars(reader.ReadInt16()));
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].quest_id = null;

        		                    _propertyDetail[n].quest_description = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string quest_id {get; set;}	//quest_ios_id
        		            	public string quest_description {get; set;}	//quest_ios_description
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 11620. Each row holds three strings followed by two
        		        /// integers, which is 14 bytes plus the characters.
        		        /// </summary>
        		        public class Sheetachievements : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public Sheetachievements (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        _propertyDetail[n].quest_ios_id = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].quest_android_id = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].quest_ios_type = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].quest_ios_value = reader.ReadInt32();
        		                        // Example: strings of 5, 5 and 4 single-byte characters
        		                        // make a row of 14 + 14 = 28 bytes, with quest_ios_points
        		                        // in its last 4 bytes.
        		                        _propertyDetail[n].quest_ios_points = reader.ReadInt32();
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Clears the three string columns; quest_ios_value and
        		            /// quest_ios_points are value properties.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].quest_ios_id = null;

        		                    _propertyDetail[n].quest_android_id = null;

        		                    _propertyDetail[n].quest_ios_type = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string quest_ios_id {get; set;}	//quest_ios_id
        		            	public string quest_android_id {get; set;}	//quest_android_id
        		            	public string quest_ios_type {get; set;}	//quest_ios_type
        		            	public int quest_ios_value {get; set;}	//quest_ios_value
        		            	public int quest_ios_points {get; set;}	//quest_ios_points
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }		    }
    		 /// <summary>
    		 /// Groups two reward tables, with headers at offsets 12232 and 12450.
    		 /// </summary>
    		 public class FileSkyDance_GiftBox : ClassFile
        	    {
        	        
        	        public SheetGift_Box _SheetGift_Box;
        	        public SheetGold_Box _SheetGold_Box;

        	        public FileSkyDance_GiftBox ()
        	        {
        	            
        	            _SheetGift_Box = new SheetGift_Box (12232);
        	            _SheetGold_Box = new SheetGold_Box (12450);
        	            
        	        }
        	
        	        /// <summary>
        	        /// The base call is empty; SheetGift_Box then loads before SheetGold_Box.
        	        /// </summary>
        	        public override void Load()
        	        {
        	            base.Load();
        	            
        	            _SheetGift_Box.Load();
        	            _SheetGold_Box.Load();
        	            
        	        }
        	
        	        public override void UnLoad()
        	        {
        	            _SheetGift_Box.UnLoad();
        	            _SheetGold_Box.UnLoad();
        	
        	            base.UnLoad();
        	        }
        	        
        	        /// <summary>
        	        /// Table at offset 12232. Each row is a type Int32, a name string, a value
        	        /// Int32 and a percent float, which is 14 bytes plus the characters of name.
        	        /// </summary>
        	        public class SheetGift_Box : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public SheetGift_Box (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        _propertyDetail[n].type = reader.ReadInt32();
        	                        _propertyDetail[n].name = new string(reader.ReadChars(reader.ReadInt16()));
        	                        _propertyDetail[n].value = reader.ReadInt32();
        	                        // percent is read as a 4-byte float and stored as read; how it
        	                        // is used is left to the code that reads this table.
        	                        _propertyDetail[n].percent = reader.ReadSingle();
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Only name is a reference, so it is the one column nulled per row.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    _propertyDetail[n].name = null;
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public int type {get; set;}	//type
        	            	public string name {get; set;}	//name
        	            	public int value {get; set;}	//value
        	            	public float percent {get; set;}	//percent
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        	        /// <summary>
        	        /// Table at offset 12450 of fixed 8-byte rows, a coin Int32 and a percent
        	        /// float. The 72 bytes up to the next offset, 12522, fit the header plus eight
        	        /// such rows.
        	        /// </summary>
        	        public class SheetGold_Box : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public SheetGold_Box (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Each row is two fixed 4-byte fields, coin first and percent
        	                        // second, so the reader moves exactly 8 bytes per row.
        	                        _propertyDetail[n].coin = reader.ReadInt32();
        	                        _propertyDetail[n].percent = reader.ReadSingle();
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Both columns are value properties, so only the array and the counts are
        	            /// reset.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public int coin {get; set;}	//coin
        	            	public float percent {get; set;}	//percent
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }		    }
    		 /// <summary>
    		 /// Groups two daily tables, with headers at offsets 12522 and 12602.
    		 /// </summary>
    		 public class FileSkyDance_DailyQuest : ClassFile
        	    {
        	        
        	        public SheetDaily_Quest _SheetDaily_Quest;
        	        public SheetDaily_Description _SheetDaily_Description;

        	        public FileSkyDance_DailyQuest ()
        	        {
        	            
        	            _SheetDaily_Quest = new SheetDaily_Quest (12522);
        	            _SheetDaily_Description = new SheetDaily_Description (12602);
        	            
        	        }
        	
        	        /// <summary>
        	        /// The base call is empty; SheetDaily_Quest then loads before
        	        /// SheetDaily_Description.
        	        /// </summary>
        	        public override void Load()
        	        {
        	            base.Load();
        	            
        	            _SheetDaily_Quest.Load();
        	            _SheetDaily_Description.Load();
        	            
        	        }
        	
        	        public override void UnLoad()
        	        {
        	            _SheetDaily_Quest.UnLoad();
        	            _SheetDaily_Description.UnLoad();
        	
        	            base.UnLoad();
        	        }
        	        
        	        /// <summary>
        	        /// Table at offset 12522 of fixed 24-byte rows, six Int32 values each. The 80
        	        /// bytes up to offset 12602 fit the header plus three rows.
        	        /// </summary>
        	        public class SheetDaily_Quest : ClassSheet
        	        {
        	            public PropertyDetail[] _propertyDetail;

        	            public SheetDaily_Quest (int beginByte) : base(beginByte)
        	            {
        	                
        	            }

        	            public override void Load()
        	            {
        	                base.Load();

        	                if (totalData > 0)
        	                {
        	                    _propertyDetail = new PropertyDetail[totalData];
        	                    
        	                    for (int n = 0; n < _propertyDetail.Length; n++)
        	                    {
        	                        _propertyDetail[n] = new PropertyDetail();
        	                        // Fixed-size rows mean row n starts at byte 12530 + 24 * n;
        	                        // for n = 2 that is byte 12578.
        	                        _propertyDetail[n].group = reader.ReadInt32();
        	                        _propertyDetail[n].day_1 = reader.ReadInt32();
        	                        _propertyDetail[n].day_2 = reader.ReadInt32();
        	                        _propertyDetail[n].day_3 = reader.ReadInt32();
        	                        _propertyDetail[n].day_4 = reader.ReadInt32();
        	                        _propertyDetail[n].day_5 = reader.ReadInt32();
        	                        
        	                    }

        	                    reader.Close();
        	                }
        	            }

        	            /// <summary>
        	            /// Holds no references per row, so only the array and the counts are reset.
        	            /// </summary>
        	            public override void UnLoad()
        	            {
        	                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        	                {
        	                    
        	                    
        	                }

        	                _propertyDetail = null;

        	                base.UnLoad();
        	            }

        	            public class PropertyDetail : ClassProperty
        	            {
        	            	//Custom
        	            	public int group {get; set;}	//group
        	            	public int day_1 {get; set;}	//day_1
        	            	public int day_2 {get; set;}	//day_2
        	            	public int day_3 {get; set;}	//day_3
        	            	public int day_4 {get; set;}	//day_4
        	            	public int day_5 {get; set;}	//day_5
        	            	
        	            	//Custom
        	                public PropertyDetail () : base()
        	                {
        	                    
        	                }
        	            }                                                                	        }

        		        /// <summary>
        		        /// Table at offset 12602, the highest offset used here, whose rows are five
        		        /// strings named day_1 to day_5.
        		        /// </summary>
        		        public class SheetDaily_Description : ClassSheet
        		        {
        		            public PropertyDetail[] _propertyDetail;

        		            public SheetDaily_Description (int beginByte) : base(beginByte)
        		            {
        		                
        		            }

        		            public override void Load()
        		            {
        		                base.Load();

        		                if (totalData > 0)
        		                {
        		                    _propertyDetail = new PropertyDetail[totalData];
        		                    
        		                    for (int n = 0; n < _propertyDetail.Length; n++)
        		                    {
        		                        _propertyDetail[n] = new PropertyDetail();
        		                        // Each day column is read as its own length-prefixed
        		                        // string, and an empty one yields an empty string, not
        		                        // null.
        		                        _propertyDetail[n].day_1 = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].day_2 = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].day_3 = new string(reader.ReadChars(reader.ReadInt16()));
        		                        _propertyDetail[n].day_4 = new string(reader.ReadChars(reader.ReadInt16()));
        		                        // Five strings per row need 10 bytes of count prefixes, so
        		                        // a row of five empty strings still moves the reader 10
        		                        // bytes.
        		                        _propertyDetail[n].day_5 = new string(reader.ReadChars(reader.ReadInt16()));
        		                        
        		                    }

        		                    reader.Close();
        		                }
        		            }

        		            /// <summary>
        		            /// Nulls all five strings per row before dropping the array and
        		            /// resetting the counts.
        		            /// </summary>
        		            public override void UnLoad()
        		            {
        		                for (int n = 0; _propertyDetail != null && n < _propertyDetail.Length; n++)
        		                {
        		                    
        		                    _propertyDetail[n].day_1 = null;

        		                    _propertyDetail[n].day_2 = null;

        		                    _propertyDetail[n].day_3 = null;

        		                    _propertyDetail[n].day_4 = null;

        		                    _propertyDetail[n].day_5 = null;
        		                    
        		                }

        		                _propertyDetail = null;

        		                base.UnLoad();
        		            }

        		            public class PropertyDetail : ClassProperty
        		            {
        		            	//Custom
        		            	public string day_1 {get; set;}	//day_1
        		            	public string day_2 {get; set;}	//day_2
        		            	public string day_3 {get; set;}	//day_3
        		            	public string day_4 {get; set;}	//day_4
        		            	public string day_5 {get; set;}	//day_5
        		            	
        		            	//Custom
        		                public PropertyDetail () : base()
        		                {
        		                    
        		                }
        		            }                                                                	        }		    }
		
}
