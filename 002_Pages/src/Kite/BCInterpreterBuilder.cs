/*
 * Loads compiled script bytecode through a caller-supplied coroutine, builds one interpreter per
 * script and keeps loading the scripts they import until no new name appears. createRequest drives
 * the whole process: each pass fills a byte dictionary through loadScriptData_, wraps every entry
 * in an interpreter carrying the registered constants, stores it as a unit, then queues unseen
 * imports for the next pass. After the loop only the originally requested names are linked and
 * moved into interpreterDict_. get hands out linked clones, while getUnit returns the stored unit
 * objects themselves. Load, init and link failures are recorded in error_, reported through the
 * optional callbacks, and end the coroutine.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Kite
{
    public class BCInterpreterBuilder
    {
        protected delegate void LoadSkipCallback(string scriptName);
        public delegate void LoadErrorCallbackFunc(string fileName);
        /// <summary>
        /// The loader receives the names for this pass and an empty dictionary, which it must fill
        /// with name to bytecode entries; createRequest advances it one step per frame.
        /// </summary>
        public delegate IEnumerator LoadScriptDataFunc(List<string> requests, Dictionary<string, Byte[]> byteCodeDict);
        
        /// <summary>
        /// Only assignable by subclasses; invoked when an import name repeats within the same pass.
        /// </summary>
        protected LoadSkipCallback loadSkipCallback_;
        private LoadScriptDataFunc loadScriptData_                           = null;
        private LoadErrorCallbackFunc loadErrorCallback_                     = null;
        private Action<string, Exception> exceptionCallback_                 = null;

        /// <summary>
        /// interpreterDict_ holds scripts that passed importLink, while interpreterUnitDict_ holds
        /// every initialized interpreter, including dependencies that were loaded but never linked.
        /// </summary>
        protected Dictionary<string, BCInterpreter> interpreterDict_         = new Dictionary<string, BCInterpreter>();
        protected Dictionary<string, BCInterpreter> interpreterUnitDict_     = new Dictionary<string, BCInterpreter>();
        /// <summary>
        /// Nothing shown resets this, so once set, isError keeps returning true for later requests.
        /// </summary>
        protected string error_                                              = String.Empty;

        /// <summary>
        /// Copied into each interpreter as it is created, so changes affect only interpreters built
        /// afterwards.
        /// </summary>
        private Dictionary<string, ConstValue> constValueList_               = new Dictionary<string, ConstValue>();

        /// <summary>
        /// Tagged value: only the field matching type is set, the other two keep their defaults (0,
        /// 0f or null).
        /// </summary>
        public class ConstValue
        {
            public enum Type
            {
                I64,
                F,
                Str
            }
            
            public readonly long     i64;
            public readonly float    f;
            public readonly string   str;

            public readonly Type type;

            public ConstValue(long i)
            {
                this.i64 = i;
                this.type = Type.I64;
            }
          
            public ConstValue(float f)
            {
                this.f = f;
                this.type = Type.F;
            }

            public ConstValue(string str)
            {
                this.str = str;
                this.type = Type.Str;
            }

        };

        public string Error { get { return error_; } }

        public LoadErrorCallbackFunc LoadErrorCallback { set { this.loadErrorCallback_ = value; } }
        public Action<string, Exception> ExceptionCallback { set { exceptionCallback_ = value; } }

        public LoadScriptDataFunc LoadScriptData {
            set{ this.loadScriptData_ = value; }
        }

        /// <summary>
        /// Coroutine: nothing happens until the caller iterates it, and results exist only after
        /// iteration finishes without error.
        /// </summary>
        public virtual IEnumerator createRequest(List<string> scriptNames)
        {
            List<string> requests = new List<string>();

            // Already linked names are dropped, e.g. ["A","B"] with A linked gives requests ["B"].
            for (int i = 0; i < scriptNames.Count; i++) {
                if (isExist(scriptNames[i]) == false) requests.Add(scriptNames[i]);
            }
            
            if (requests.Count == 0)  yield break;
            
            
            // Names already loaded as units are not fetched again but stay in requests, so
            // importLink still links them.
            List<string> curRequests = requests.FindAll(name => !isUnitExist(name));
            
            while (curRequests.Count > 0) {

                IEnumerator e = null;
                Dictionary<string, Byte[]> byteCodeDict = new Dictionary<string, Byte[]>();
                
                e = loadScriptData_(curRequests, byteCodeDict);
                bool bFinish = false;
                // The loader is advanced by hand because C# does not allow yield return inside a
                // try block that has a catch clause; this way a throwing loader is caught.
                while (bFinish == false)
                {
                    try
                    {
                        bFinish = !e.MoveNext();
                    }
                    catch (Exception ex)
                    {
                        error_ = ex.Message;

                        if (exceptionCallback_ != null) exceptionCallback_(error_, ex);

                        yield break;
                    }
                    // Paces the loader one MoveNext per frame; values the loader yields are not
                    // forwarded.
                    yield return null;
                }

                foreach (var byteCode in byteCodeDict)
                {
                    // Null means the version was unsupported; createInterpreter has already set
                    // error_ and called the callback.
                    BCInterpreter interpreter = createInterpreter(byteCode.Value);
                    
                    if(interpreter == null) yield break;
                    
                    if (!interpreter.init(byteCode.Value, null, 128))
                    {
                        error_ = interpreter.getErrorStr();

                        if(exceptionCallback_ != null) exceptionCallback_(error_, new Exception());

                        yield break;
                    }
                  
                    setupConstValue(ref interpreter);
                    // Dictionary.Add throws if the loader returns a name that is already stored as
                    // a unit.
                    interpreterUnitDict_.Add(byteCode.Key, interpreter);

                }
              
              
                // インポートすべきコードを調べる
                List<string> additionRequest = new List<string>();
                // Tracks imports queued in this pass so each appears once: if A and B both import
                // C, C is queued once and the second sighting goes to loadSkipCallback_.
                Dictionary<string, int> dupricateCheckDict = new Dictionary<string, int>();
                for (int i = 0; i < curRequests.Count; i++) {
                    // A requested name the loader did not supply aborts the whole request through
                    // loadErrorCallback_, without setting error_.
                    if (!interpreterUnitDict_.ContainsKey(curRequests[i]))
                    {
                        if (loadErrorCallback_ != null) loadErrorCallback_(curRequests[i]);
                        yield break;
                    }

                    List<string> importList = interpreterUnitDict_[curRequests[i]].ImportList;
                    foreach (string importName in importList)
                    {
                        if (dupricateCheckDict.ContainsKey(importName))
                        {
                            if (loadSkipCallback_ != null) loadSkipCallback_(importName);
                            continue;
                        }

                        // Skipping loaded units ends cycles: A imports B, B imports A, so the
                        // second pass loads B, finds A present, queues nothing and leaves the
                        // loop.
                        if (!isUnitExist(importName))
                        {
                            additionRequest.Add(importName);
                            dupricateCheckDict.Add(importName, 0);
                        }
                    }
                }

                if (additionRequest.Count == 0) break;
                curRequests = additionRequest;


            }
            
            // Dependencies loaded only as imports stay units and are not added to
            // interpreterDict_.
            bool isSuccess = importLink(requests, ref error_);
            if (!isSuccess)
            {
                if( exceptionCallback_ != null ) exceptionCallback_(error_, new Exception());
                yield break;
            }

        }
        

        /// <summary>
        /// Reads the version from the header at offset 0; only version 100 is recognized, and the
        /// returned interpreter is empty until init is called with the bytes.
        /// </summary>
        public BCInterpreter createInterpreter(byte[] byteCode)
        {
            int version = BCInterpreter.ScriptDataHeaderBase.getVersion(byteCode, 0);
            if (version == 100)
            {
                return new BCInterpreterV100();
            }
            else
            {
                error_ = "ByteDataのバージョンに対応するInterpreterがありませんでした。\n  version: " + version;
                if(exceptionCallback_ != null) exceptionCallback_(error_, new Exception());
                return null;
            }
        }


        /// <summary>
        /// A null argument keeps the current table; otherwise the caller's dictionary object itself
        /// is stored, so later addConstValue calls modify it.
        /// </summary>
        public void setConstValue(Dictionary<string, ConstValue> constValue)
        {
            if (constValue == null) return;
            
            this.constValueList_ = constValue;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name across all three overloads.
        /// </summary>
        public void addConstValue(string valName, long val)
        {
            constValueList_.Add(valName, new ConstValue(val));
        }
        
        public void addConstValue(string valName, float val)
        {
            constValueList_.Add(valName, new ConstValue(val));
        }
        
        public void addConstValue(string valName, string val)
        {
            constValueList_.Add(valName, new ConstValue(val));
        }

        /// <summary>
        /// Dispatches on the tag so each constant reaches the interpreter's overload of matching
        /// type.
        /// </summary>
        private void setupConstValue(ref BCInterpreter ip)
        {
            foreach (KeyValuePair<string, ConstValue> pair in constValueList_)
            {
                switch (pair.Value.type)
                {
                    case ConstValue.Type.I64:
                        ip.addConstValue(pair.Key, pair.Value.i64);
                        break;
                    case ConstValue.Type.F:
                        ip.addConstValue(pair.Key, pair.Value.f);
                        break;
                    case ConstValue.Type.Str:
                        ip.addConstValue(pair.Key, pair.Value.str);
                        break;
                }
            }
        }


        /// <summary>
        /// Drops the name from both tables; absent names are ignored.
        /// </summary>
        public void remove(string scriptName)
        {
            if (this.interpreterDict_.ContainsKey(scriptName))
            {
                this.interpreterDict_.Remove(scriptName);
            }

            if (this.interpreterUnitDict_.ContainsKey(scriptName))
            {
                this.interpreterUnitDict_.Remove(scriptName);
            }

        }

        public void clear()
        {
            this.interpreterDict_.Clear();
            this.interpreterUnitDict_.Clear();
        }



        /// <summary>
        /// Returns a copy of the unit names, so it also lists dependencies that were never linked.
        /// </summary>
        public List<string> getScriptNames()
        {
            return new List<string>(this.interpreterUnitDict_.Keys);
        }

        /// <summary>
        /// Stops at the first failing script; names linked before it remain in interpreterDict_.
        /// </summary>
        private bool importLink(List<string> scriptNames, ref string error)
        {

            for (var i = 0; i < scriptNames.Count; i++)
            {
                var unit = getUnit(scriptNames[i]);
                bool ret = unit.importLink(this, ref error);
                if (ret == false) {
                    return false;
                }

                interpreterDict_.Add(scriptNames[i], unit);
            }

            return true;

        }

        public IEnumerator createRequest(string scriptNameName)
        {
            List<string> list = new List<string>(){scriptNameName};
            return createRequest(list);
        }


        /// <summary>
        /// Each result is a fresh createLinkedClone of a linked script; names that are not linked
        /// are left out silently.
        /// </summary>
        public Dictionary<string, BCInterpreter> get(List<string> importNames)
        {
            var list = new Dictionary<string, BCInterpreter>();
            for (var i = 0; i < importNames.Count; i++)
            {
                if (!interpreterDict_.ContainsKey(importNames[i])) continue;

                list.Add(importNames[i], interpreterDict_[importNames[i]].createLinkedClone());
            }
            return list;

        }


        /// <summary>
        /// Returns null when the name is not linked.
        /// </summary>
        public BCInterpreter get(string importName)
        {
            var list = new List<string>();
            list.Add(importName);
            var retList = get(list);
            return retList.ContainsKey(importName) ? retList[importName] : null;
        }

        /// <summary>
        /// Checks linked scripts only; a name loaded just as a unit returns false.
        /// </summary>
        public bool isExist(string name)
        {
            return interpreterDict_.ContainsKey(name);
        }

        public bool isError()
        {
            return !string.IsNullOrEmpty(error_);
        }

        public string getError()
        {
            return error_;
        }


        private bool isUnitExist(string name)
        {
            return this.interpreterUnitDict_.ContainsKey(name);
        }


        /// <summary>
        /// Returns the stored unit instances, not clones, including units that were never linked.
        /// </summary>
        public Dictionary<string, BCInterpreter> getUnit(List<string> importNames)
        {
            var list = new Dictionary<string, BCInterpreter>();
            for (var i = 0; i < importNames.Count; i++)
            {
                if (!this.interpreterUnitDict_.ContainsKey(importNames[i])) continue;

                list.Add(importNames[i], this.interpreterUnitDict_[importNames[i]]);
            }

            return list;
        }

        /// <summary>
        /// Returns null when no unit exists under that name.
        /// </summary>
        public BCInterpreter getUnit(string importName)
        {
            List<string> list = new List<string>();
            list.Add(importName);
            Dictionary<string, BCInterpreter> importDataList = getUnit(list);
            return importDataList.ContainsKey(importName) ? importDataList[importName] : null;

        }




    }
}
