/*
 * Lets scenario scripts reach into live scene objects by name. bind registers string-named
 * commands that find a component by a slash-separated hierarchy path and its full type name, then
 * write a value into one of its fields, possibly nested, by reflection. Every typed setter reads
 * its value from the script arguments and passes it to setRawFieldCore, which pairs
 * getMachComponent with a dot-separated field walk. checkRawFieldPath runs the same lookup through
 * checkMachComponent and checkRawFieldPathCore, which only pass names to the log helpers. Missing
 * objects, components or fields end in a warning or a silent return rather than an exception.
 */
using Diagnostics;
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;


namespace Scenario
{
    /// <summary>
    /// Holds no state, so each command repeats the full scene search on every call, and its cost
    /// grows with the number of active GameObjects.
    /// </summary>
    public class ComponentRawCtrlBinder
    {
        public ComponentRawCtrlBinder(){}

        /// <summary>
        /// Each string is the name a script uses to call the method beside it. The setters differ
        /// only in how the value argument is read, so the script must pick the one matching the
        /// field's declared type: FieldInfo.SetValue will not store a boxed int into a float field,
        /// for example.
        /// </summary>
        public void bind(ref FunctionUtil.FunctionBinder binder)
        {
            binder.bindSA("checkRawFieldPath", checkRawFieldPath);
            
            binder.bindSA("setRawFieldInt", setRawFieldInt);
            binder.bindSA("setRawFieldUInt", setRawFieldUInt);
            binder.bindSA("setRawFieldLong", setRawFieldLong);
            binder.bindSA("setRawFieldFloat", setRawFieldFloat);
            binder.bindSA("setRawFieldDouble", setRawFieldDouble);
            binder.bindSA("setRawFieldStr", setRawFieldStr);
            binder.bindSA("setRawFieldBool", setRawFieldBool);
            binder.bindSA("setRawFieldVector2", setRawFieldVector2);
            binder.bindSA("setRawFieldVector3", setRawFieldVector3);
            binder.bindSA("setRawFieldVector4", setRawFieldVector4);
            binder.bindSA("setRawFieldQuaternion", setRawFieldQuaternion);
            binder.bindSA("setRawFieldColor", setRawFieldColor);
            binder.bindSA("setRawFieldObj", setRawFieldObj);

            binder.bindSA("setRawGameObjectActive", setRawGameObjectActive);
        }

        Component getMachComponent(string objPath, string typeName)
        {
            var objPathSplit = objPath.Split('/');
            var topWildcard = objPathSplit[0] == "*";

            var gameObjects = GameObject.FindObjectsOfType<GameObject>();
            foreach (var go in gameObjects)
            {
                // regexStep counts the segments not yet matched; the pre-decrement uses up the
                // last segment against the object's own name.
                var regexStep = objPathSplit.Length;
                if (go.name != objPathSplit[--regexStep]) continue;

                bool? chainResult = null;
                for (var tr = go.transform.parent; tr != null; tr = tr.parent)
                {
                    if (regexStep == 1)
                    {
                        if (topWildcard)
                        {
                            chainResult = true;
                            break;
                        }
                    }

                    if (regexStep == 0)
                    {
                        chainResult = false;
                        break;
                    }
                    
                    if (tr.gameObject.name != objPathSplit[--regexStep])
                    {
                        chainResult = false;
                        break;
                    }
                }
                // Reaching the root leaves chainResult null, so the match succeeds only if every
                // segment was used up.
                chainResult = chainResult ?? (regexStep == 0);
                if (chainResult == false) continue;

                // Compares the exact runtime type's namespace-qualified name, so a subclass or an
                // unqualified name does not match.
                Func<Component, bool> func = x => x.GetType().FullName == typeName;
                var ret = go.GetComponents<Component>().FirstOrDefault(func);
                if (ret != null) return ret;
            }

            return null;
        }

        /// <summary>
        /// Follows the same matching as getMachComponent step for step. It also passes each visited
        /// name, each segment comparison and the matched object's component types to the log
        /// helpers, so a trace shows where a path stops matching.
        /// </summary>
        Component checkMachComponent(string objPath, string typeName)
        {
            var objPathSplit = objPath.Split('/');
            var topWildcard = objPathSplit[0] == "*";

            var gameObjects = GameObject.FindObjectsOfType<GameObject>();
            foreach (var go in gameObjects)
            {
                DebugLogPath($"  {go.name}");
                var regexStep = objPathSplit.Length;
                if (go.name != objPathSplit[--regexStep])
                {
                    continue;
                }
                DebugLogPath($"{go.name} is {objPathSplit[regexStep]} => {go.name == objPathSplit[regexStep]}");

                bool? chainResult = null;
                for (var tr = go.transform.parent; tr != null; tr = tr.parent)
                {
                    if (regexStep == 1)
                    {
                        if (topWildcard)
                        {
                            DebugLogPath($"is Top Wildcard : {tr.name}");
                            chainResult = true;
                            break;
                        }
                    }

                    if (regexStep == 0)
                    {
                        chainResult = false;
                        break;
                    }

                    // Logged before the decrement, so regexStep-1 here is the same segment the
                    // next line tests.
                    DebugLogPath($"  {tr.gameObject.name} is {objPathSplit[regexStep-1]} => {tr.gameObject.name == objPathSplit[regexStep-1]}");
                    if (tr.gameObject.name != objPathSplit[--regexStep])
                    {
                        chainResult = false;
                        break;
                    }
                }
                chainResult = chainResult ?? (regexStep == 0);
                if (chainResult == false) continue;

                Func<Component, Component> debugFunc = a =>
                {
                    DebugLogComp($"  {a.GetType().FullName}");
                    return a;
                };
                Func<Component, bool> func = x => x.GetType().FullName == typeName;
                // Select is lazy, so components are logged only up to and including the first
                // match.
                var ret = go.GetComponents<Component>().Select(debugFunc).FirstOrDefault(func);
                if (ret != null) return ret;
            }
            return null;
        }

        void DebugLogPath(string s) {
        }
        void DebugLogComp(string s) {
        }
        void DebugLogFild(string s) {
        }

        void checkRawFieldPath([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f)
        {
            checkRawFieldPathCore(p, c, f);
        }
        void setRawFieldInt([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.I32);
        }
        void setRawFieldUInt([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.UI32);
        }
        void setRawFieldLong([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.I64);
        }
        void setRawFieldFloat([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.F);
        }
        void setRawFieldDouble([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.Dbl);
        }
        void setRawFieldStr([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.Str);
        }
        void setRawFieldBool([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.Bool);
        }
        /// <summary>
        /// The parts are read as floats and assembled in x, y, z, w order; the quaternion is built
        /// from raw components, not angles, and the color below uses r, g, b, a.
        /// </summary>
        void setRawFieldVector2([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg vX, [NotNull] ScrArg vY)
        {
            setRawFieldCore(p, c, f, new Vector2(vX.F, vY.F));
        }
        void setRawFieldVector3([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg vX, [NotNull] ScrArg vY, [NotNull] ScrArg vZ)
        {
            setRawFieldCore(p, c, f, new Vector3(vX.F, vY.F, vZ.F));
        }
        void setRawFieldVector4([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg vX, [NotNull] ScrArg vY, [NotNull] ScrArg vZ, [NotNull] ScrArg vW)
        {
            setRawFieldCore(p, c, f, new Vector4(vX.F, vY.F, vZ.F, vW.F));
        }
        void setRawFieldQuaternion([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg vX, [NotNull] ScrArg vY, [NotNull] ScrArg vZ, [NotNull] ScrArg vW)
        {
            setRawFieldCore(p, c, f, new Quaternion(vX.F, vY.F, vZ.F, vW.F));
        }
        void setRawFieldColor([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg vR, [NotNull] ScrArg vG, [NotNull] ScrArg vB, [NotNull] ScrArg vA)
        {
            setRawFieldCore(p, c, f, new Color(vR.F, vG.F, vB.F, vA.F));
        }
        /// <summary>
        /// v.Obj is passed unchanged, so it must already be assignable to the field's type.
        /// </summary>
        void setRawFieldObj([NotNull] ScrArg p, [NotNull] ScrArg c, [NotNull] ScrArg f, [NotNull] ScrArg v)
        {
            setRawFieldCore(p, c, f, v.Obj);
        }


        /// <summary>
        /// Calls GetValue for every segment but the last, then SetValue on the last. For example,
        /// "state.count" reads field state from the component and sets count on that object. Only
        /// fields are resolved, public or not, and never properties. A missing segment gives a null
        /// FieldInfo, and the resulting exception is caught and reported as an invalid field name,
        /// as is a type mismatch.
        /// </summary>
        void setRawFieldCore(ScrArg objPath, ScrArg compTypeName, ScrArg fieldName, object value)
        {
            var comp = getMachComponent(objPath.Str, compTypeName.Str);
            var fieldSplit = fieldName.Str.Split('.');

            var bindFlag = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            
            if (comp == null)
            {
                // The warning shows the type name, not the object path.
                Error.warn($"invalid comp Path:{compTypeName.Str}");
                return;
            }
            
            try
            {
                object target = comp;
                for(var n = 0; n < fieldSplit.Length - 1; ++n)
                {
                    target = target.GetType().GetField(fieldSplit[n], bindFlag).GetValue(target);
                }
                var fieldInfo = target.GetType().GetField(fieldSplit[fieldSplit.Length - 1], bindFlag);
                fieldInfo.SetValue(target, value);
            }
            catch
            {
                Error.warn($"invalid field name:{fieldName.Str}");
                return;
            }
        }

        /// <summary>
        /// Resolves every segment but the last, as setRawFieldCore does, then lists all fields of
        /// the object reached. The last segment's name is never checked, and a name with no dot
        /// lists the component's own fields. Any exception is swallowed.
        /// </summary>
        void checkRawFieldPathCore(ScrArg objPath, ScrArg compTypeName, ScrArg fieldName)
        {
            var comp = checkMachComponent(objPath.Str, compTypeName.Str);
            var fieldSplit = fieldName.Str.Split('.');

            var bindFlag = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            if (comp == null)
            {
                return;
            }

            try
            {
                object target = comp;
                for(var n = 0; n < fieldSplit.Length - 1; ++n)
                {
                    DebugLogFild($"{fieldSplit[n]} : {target.GetType()?.Name}");
                    target = target.GetType().GetField(fieldSplit[n], bindFlag).GetValue(target);
                }
                var fieldInfo = target.GetType().GetFields(bindFlag);
                foreach (var x in fieldInfo)
                {
                    DebugLogFild($"  {x.Name}");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// GameObject.Find skips inactive objects, so scene objects are also searched by hierarchy
        /// path to reach inactive ones; an unknown path is ignored.
        /// </summary>
        void setRawGameObjectActive([NotNull] ScrArg path, [NotNull] ScrArg active)
        {
            var go = GameObject.Find(path.Str);
            if (go == null)
            {
                // An absolute path must equal an object's full hierarchy path. A relative one is
                // prefixed with "/" and matched as a suffix, so "B/C" matches "/A/B/C" but not
                // "/A/XB/C".
                var absolute = path.Str.StartsWith("/", StringComparison.Ordinal);
                var target = absolute ? path.Str : "/" + path.Str;
                // FindObjectsOfTypeAll also returns assets such as prefabs, which the
                // scene.IsValid check removes; the first match in its order is used.
                go = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(x => x.scene.IsValid() &&
                    (absolute ? hierarchyPath(x.transform) == target
                              : hierarchyPath(x.transform).EndsWith(target, StringComparison.Ordinal)));
            }
            if (go == null) return;
            
            go.SetActive(active.Bool);
        }

        /// <summary>
        /// Builds the path from the root with a leading slash, e.g. Leaf under Child under Root
        /// gives "/Root/Child/Leaf".
        /// </summary>
        private static string hierarchyPath(Transform t)
        {
            var s = "/" + t.name;
            for (var p = t.parent; p != null; p = p.parent) s = "/" + p.name + s;
            return s;
        }
    }
}
