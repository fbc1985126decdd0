/*
 * Defines a small YAML schema system: parsed YAML data (string-keyed maps, lists of objects and
 * boxed scalars) is turned by deserialize into a tree of schema nodes, and serialize writes that
 * tree back as nested dictionaries. Each schema node can then check a data node with validate,
 * which returns null on success or a chain of ValidateErrorInfo from the outermost failing node
 * inward. parse builds a matching tree of typed value nodes, and cast returns plain converted
 * objects; both throw FormatException when data breaks the schema. Value nodes keep a reference to
 * their schema, so reading an absent optional property or index yields a value built from that
 * schema's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Ex = YamlSchema.SchemaBase.ValidateErrorInfo;

/// <summary>
/// Container for the schema node classes, the value node classes and the map-conversion helper that
/// the deserializer uses on every nested map.
/// </summary>
public sealed class YamlSchema
{
	/// <summary>
	/// Normalises a YAML map to a string-keyed dictionary: a Dictionary&lt;string, object&gt; is
	/// returned as the same instance, a Dictionary&lt;object, object&gt; is copied, and any other
	/// input, including null, yields null.
	/// </summary>
	static public Dictionary<string, object> castToActiveDictionary(object obj)
	{
		var dic = obj as Dictionary<string, object>;
		if (dic != null) return dic;

		var m = obj as Dictionary<object, object>;
		if (m == null) return null;

		// Each key is unboxed with a direct cast, so a map whose keys are not strings, such as
		// integer keys, throws InvalidCastException here.
		return m.ToDictionary(j => (string)j.Key, j => j.Value);
	}


	#region SchemaBase

	/// <summary> スキーマ要素。スキーマの木構造を構築していく。 </summary>
	public abstract class SchemaBase
	{
		/// <summary>
		/// Error node returned by validate. Each enclosing object or array that sees a failing
		/// child wraps the child's error as InnerError, so following InnerError walks from the
		/// outer container down to the innermost failing value.
		/// </summary>
		public sealed class ValidateErrorInfo
		{
			public ValidateErrorInfo(string message, ValidateErrorInfo innerError = null)
			{
				Message = message;
				InnerError = innerError;
			}

			public string Message { get; private set; }
			public ValidateErrorInfo InnerError { get; private set; }
		}


		///--------------------------------------------------


		public abstract ValidateErrorInfo validate(object target);

		/// <summary> スキーマからの解析。 </summary>
		/// <returns> ノードの値。 </returns>
		public abstract ValueBase parseAsBase(object target);

		/// <summary> スキーマからのキャスト。 </summary>
		/// <returns> ノードの値。 </returns>
		public abstract object castAsObj(object target);


		public SchemaBase(string description, bool isOptional, object defaultRawValue)
		{
			Description				= description;
			IsOptional				= isOptional;
			DefaultRawValueAsObject	= defaultRawValue;
		}



		/// <summary> ノードの説明。 </summary>
		public string Description { get; private set; }
		/// <summary> 任意のデータ項目であるか。任意ならtrue。 </summary>
		public bool	IsOptional { get; private set; }
		/// <summary> 任意とされたときの代替の既定値。 </summary>
		public ValueBase DefaultRawValueasBase
		{
			// Builds a new value node from DefaultRawValueAsObject on every read, so callers get a
			// fresh instance each time rather than a shared one.
			get
			{
				return ValueBase.createFromRawValue(DefaultRawValueAsObject, this);
			}
		}
		/// <summary> 任意とされたときの代替の既定値。 </summary>
		public object DefaultRawValueAsObject{ get; private set; }



		/// <summary>
		/// Produces the map form that deserialize reads back: a "type" entry chosen from the
		/// runtime class, the common keys, and then whatever the subclass adds in serializeCore.
		/// </summary>
		public object serialize()
		{
			var ret = new Dictionary<string, object>();
			string typeName;
			// The type tests run in this order, and a schema class outside these eight makes
			// serialize throw SystemException.
			if		(this is NumberSchema)	typeName = "number";
			else if	(this is IntegerSchema)	typeName = "integer";
			else if	(this is BooleanSchema)	typeName = "boolean";
			else if	(this is StringSchema)	typeName = "string";
			else if	(this is NullSchema)	typeName = "null";
			else if	(this is ObjectSchema)	typeName = "object";
			else if	(this is ArraySchema)	typeName = "array";
			else if	(this is AnySchema)		typeName = "any";
			else throw new SystemException();

			ret.Add("type", typeName);
			// Empty descriptions and non-optional flags are left out, because deserialize treats a
			// missing "description" as null and a missing "optional" as false.
			if (Description != null && Description != "") ret.Add("description", Description);
			if (IsOptional) ret.Add("optional", IsOptional);
			// The subclass hook runs after the common keys, so the subclass can add its own keys
			// without clashing with "type", "description" or "optional".
			serializeCore(ret);
			return ret;
		}

		/// <summary> YAMLスキーマ解析 </summary>
		static public SchemaBase deserialize(object yaml)
		{
			// A bare string is shorthand for a type name with no other settings, for example
			// "integer" becomes an IntegerSchema with default 0 and no range.
			if (yaml is string) return deserializeCore(null, yaml as string);

			// OneOfだった場合 
			if (yaml is IList<object>) schemaParseError("OneOf定義は未対応です");

			// A value that is neither a string nor a map comes back null here, and the foreach
			// below then throws NullReferenceException.
			var yamlMap			= castToActiveDictionary(yaml);
			string type			= null;
			string description	= null;
			var isOptional		= false;
			object defaultRawValue			= null;
			IDictionary<string, object> items					= null;
			IEnumerable<KeyValuePair<string, SchemaBase>> propery		= null;
			IEnumerable<KeyValuePair<Regex, SchemaBase>> patternProperty	= null;
			bool? allowAdditionalProperties	= null;
			object minimum					= null;
			object maximum					= null;
			long? minProperties				= null;
			long? maxProperties				= null;
			long? minItems					= null;
			long? maxItems					= null;
			string commonClassName			= null;

			foreach (var i in yamlMap)
			{
				switch (i.Key)
				{
				case "type":
					type = (string)i.Value;
					break;

				case "description":
					description = (string)i.Value;
					// Newlines in a description become '。', so a multi-line description reads as
					// one line in validation messages.
					description = description.Replace('\n', '。');
					break;
				case "optional":
					var booleanValue = i.Value;
					// The "optional" flag accepts a bool, or an integer where only 1 means true;
					// any other value or type leaves it false.
					if		(booleanValue is bool)	isOptional = (bool)		booleanValue;
					else if	(booleanValue is long)	isOptional = (long)		booleanValue == 1;
					else if	(booleanValue is int)	isOptional = (int)		booleanValue == 1;
					else if	(booleanValue is short)	isOptional = (short)	booleanValue == 1;
					else if	(booleanValue is sbyte)	isOptional = (sbyte)	booleanValue == 1;
					break;

				case "default":
					defaultRawValue = i.Value;
					break;

				case "items":
					items = castToActiveDictionary(i.Value);
					break;

				case "properties":
					var dic = castToActiveDictionary(i.Value);
					// Select is lazy, so nested property schemas are deserialized only when the
					// ObjectSchema constructor enumerates this sequence, and errors in nested
					// schemas are thrown from there.
					propery = dic.Select(j => new KeyValuePair<string, SchemaBase>(j.Key, deserialize(j.Value)));
					break;

				case "patternProperties":
					var dic2		= castToActiveDictionary(i.Value);
					// Each pattern key is compiled as a .NET regular expression, so an invalid
					// pattern throws ArgumentException when the sequence is enumerated.
					patternProperty	= dic2.Select(j => new KeyValuePair<Regex, SchemaBase>(new Regex(j.Key), deserialize(j.Value)));
					break;

				case "additionalProperties":
					// A direct unboxing cast: a value that is not a bool throws
					// InvalidCastException rather than a schema parse error.
					allowAdditionalProperties = (bool)i.Value;
					break;

				// Both spellings set the same minimum.
				case "minumum":
				case "minimum":
					minimum = i.Value;
					break;
				case "maximum":
					maximum = i.Value;
					break;

				case "minProperties":
					minProperties = PMath.NumericalConvert.ToInt64(i.Value);
					break;
				case "maxProperties":
					maxProperties = PMath.NumericalConvert.ToInt64(i.Value);
					break;

				case "minItems":
					minItems = PMath.NumericalConvert.ToInt64(i.Value);
					break;
				case "maxItems":
					maxItems = PMath.NumericalConvert.ToInt64(i.Value);
					break;
				case "class":
					commonClassName = (string)i.Value;
					break;

				default:
					schemaParseError("未対応のキーです:" + i.Key);
					break;
				}
			}


			// Every collected setting goes to deserializeCore, which checks that each setting fits
			// the declared type and then builds the node.
			return deserializeCore
			(
				yamlMap, type, description, isOptional, defaultRawValue, items,
				propery, patternProperty, allowAdditionalProperties, minimum, maximum,
				minProperties, maxProperties, minItems, maxItems, commonClassName
			);
		}


		/// <summary> OPTION: シリアライズ処理 </summary>
		protected virtual void serializeCore(Dictionary<string, object> ret){}

		/// <summary> YAMLスキーマ解析 コア </summary>
		static private SchemaBase deserializeCore
		(
			IDictionary<string, object> yamlMap,
			string type,
			string						description				= null,
			bool						isOptional				= false,
			object						defaultRawValue			= null,
			IDictionary<string, object> items					= null,
			IEnumerable<KeyValuePair<string, SchemaBase>> propery		= null,
			IEnumerable<KeyValuePair<Regex, SchemaBase>> patternProperty	= null,
			bool? allowAdditionalProperties	= null,
			object minimum					= null,
			object maximum					= null,
			long? minProperties				= null,
			long? maxProperties				= null,
			long? minItems					= null,
			long? maxItems					= null,
			string commonClassName			= null)
		{
			// These checks run before the type switch. When "type" is missing, any type-specific
			// key stops here with its own message; otherwise the unsupported-type error below is
			// raised.
			if (type != "array"  && items != null) schemaParseError("array型以外でitemsキーが指定されました");
			if (type != "object" && propery != null) schemaParseError("object型以外でpropertiesキーが指定されました");
			if (type != "object" && patternProperty != null) schemaParseError("object型以外でpatternPropertiesキーが指定されました");
			if (type != "object" && allowAdditionalProperties != null) schemaParseError("object型以外でadditionalPropertiesキーが指定されました");
			if (type != "number" && type != "integer" && minimum != null) schemaParseError("数値型以外でminimumキーが指定されました");
			if (type != "number" && type != "integer" && maximum != null) schemaParseError("数値型以外でmaximumキーが指定されました");
			if (type != "object" && minProperties != null) schemaParseError("object型以外でminPropertiesキーが指定されました");
			if (type != "object" && maxProperties != null) schemaParseError("object型以外でmaxPropertiesキーが指定されました");
			if (type != "array"  && minItems != null) schemaParseError("array型以外でminItemsキーが指定されました");
			if (type != "array"  && maxItems != null) schemaParseError("array型以外でmaxItemsキーが指定されました");

			// 作成してみる
			if (type != null)
			{
				switch (type)
				{
				// An absent default becomes 0, and minimum and maximum stay null when absent, so
				// "number" with minimum 2 gets default 0, which the base constructor then raises
				// to 2.
				case NumberSchema.NAME:
					return new NumberSchema(
						description, isOptional, PMath.NumericalConvert.ToDouble(defaultRawValue ?? 0d),
						minimum == null ? null : (double?)PMath.NumericalConvert.ToDouble(minimum),
						maximum == null ? null : (double?)PMath.NumericalConvert.ToDouble(maximum));

				case IntegerSchema.NAME:
					return new IntegerSchema(
						description, isOptional, PMath.NumericalConvert.ToInt64(defaultRawValue ?? 0L),
						minimum == null ? null : (long?)PMath.NumericalConvert.ToInt64(minimum),
						maximum == null ? null : (long?)PMath.NumericalConvert.ToInt64(maximum));

				case BooleanSchema.NAME:
					// The default must already be a boxed bool; an integer default such as 1
					// throws InvalidCastException here.
					return new BooleanSchema(description, isOptional, (bool)(defaultRawValue ?? false));

				case StringSchema.NAME:
					// Without a "default" key this passes null, not the constructor's own ""
					// default.
					return new StringSchema(description, isOptional, (string)defaultRawValue);

				case NullSchema.NAME:
					return new NullSchema(description, isOptional);

				case ObjectSchema.NAME:
					// When "additionalProperties" is absent, a deserialized object allows extra
					// properties. The ObjectSchema constructor's own default is false.
					return new ObjectSchema(
						propery, patternProperty, description, isOptional,
						allowAdditionalProperties == null ? true : (bool)allowAdditionalProperties,
						minProperties, maxProperties, commonClassName);

				case ArraySchema.NAME:
					// The items map is deserialized recursively here; without "items", the
					// ArraySchema constructor uses an optional AnySchema.
					return new ArraySchema(items != null ? deserialize(items) : null, description, isOptional,
												minItems, maxItems);

				case AnySchema.NAME:
					return new AnySchema(description, isOptional, defaultRawValue);
				}
			}

			// Reached when type is null or matches none of the NAME constants; schemaParseError
			// throws, so the return below is never used.
			schemaParseError("未対応の型が指定されました : " + type);
			return null;
		}



		//==================================================

		protected static void schemaParseError(string mes)
		{
			// Thrown for faults in the schema definition itself, always as FormatException so
			// callers can catch one exception type.
			throw new FormatException("[YAMLスキーマパースエラー]\n" + mes);
		}

		protected static void yamlParseError(string mes)
		{
			// Thrown by cast and parse when data does not fit the schema. It is also a
			// FormatException with the same message prefix, so callers tell the two apart only by
			// where they are thrown.
			throw new FormatException("[YAMLスキーマパースエラー]\n" + mes);
		}

		/// <summary>
		/// Builds the error text from the data and this schema. For example, target 5 on an
		/// IntegerSchema described "count" with message "Target value is out of range" gives
		/// "Target value is out of range | { type : 5} → { type : IntegerSchema, desc : count }".
		/// </summary>
		protected virtual Ex simpleVldRet(object target, string message, Ex innerError = null)
		{
			var targetStr = "{ type : " + (target != null ? target.ToString() : "null");
			if (target is Dictionary<string, object>)
			{
				var dic = (Dictionary<string, object>)target;
				targetStr += ", data : {";
				// Only a Dictionary<string, object> gets its entries listed; each value is printed
				// with its ToString, so nested maps appear as their type name.
				foreach (var i in dic) targetStr += i.Key + " : " + i.Value + ", ";
				targetStr += "}";
			}
			targetStr += "}";
			targetStr += " → { type : " + GetType().Name + ", desc : " + Description + " }";

			// A null message, used when only wrapping a child error, leaves just the target and
			// schema description.
			message = message != null ? message + " | " + targetStr : targetStr;
			return new Ex(message, innerError);
		}
	}
	#endregion


	/// <summary> スキーマ要素(値か配列・双方向) </summary>
	public abstract class SchemaSimple<T, G> : SchemaBase where T : ValueBase
	{
		//----------------------------------------

		public SchemaSimple(string description, bool isOptional, G defaultRawValue)
			:base(description, isOptional, defaultRawValue)
		{
			// Keeps a typed copy of the default; the base class holds the same value boxed in
			// DefaultRawValueAsObject.
			DefaultRawValue = defaultRawValue;
		}

		
		/// <summary> 解析 </summary>
		public abstract T parse(object target);

		/// <summary> 型キャスト </summary>
		public abstract G cast(object target);



		/// <summary> 任意とされたときの代替の既定値のvalue </summary>
		public T DefaultValue{ get { return (T)DefaultRawValueasBase; } }
		/// <summary> 任意とされたときの代替の既定値の生値 </summary>
		public G DefaultRawValue{ get; protected set; }



		//------------------------------

		/// <summary> スキーマからの解析 </summary>
		public override ValueBase parseAsBase(object target)
		{
			// Lets callers that only hold a SchemaBase reach the typed parse and cast of each
			// subclass.
			return parse(target);
		}

		/// <summary> スキーマからのキャスト。 </summary>
		/// <returns> ノードの値。 </returns>
		public override object castAsObj(object target)
		{
			return cast(target);
		}
	}
	//==================================================
	/// <summary> スキーマ要素(PMath/数値) </summary>
	public abstract class SchemaNumericalStruct<T, G> : SchemaSimple<T, G> where T : ValueBase where G : struct
	{
		/// <summary>
		/// Shared comparison helper for G, fetched once per closed generic type and used for every
		/// range test below.
		/// </summary>
		protected static PMath.NumericalOperators<G> opr_g = PMath.NumericalOperators<G>.Instance; 

		//----------------------------------------

		private static G clampDefault(G value, G? minimum, G? maximum)
		{
			// Clamps the default into [minimum, maximum] before it reaches the base constructor,
			// so DefaultRawValueAsObject also stores the clamped value. Example: default 0 with
			// minimum 5 and maximum 10 becomes 5.
			if (minimum != null && opr_g.CompareTo(value, minimum.Value) < 0) value = minimum.Value;
			if (maximum != null && 0 < opr_g.CompareTo(value, maximum.Value)) value = maximum.Value;
			return value;
		}

		/// <summary> コンストラクタ </summary>
		public SchemaNumericalStruct(string description, bool isOptional, G defaultRawValue, G? minimum, G? maximum)
			: base(description, isOptional, clampDefault(defaultRawValue, minimum, maximum))
		{
			Minimum	= minimum;
			Maximum	= maximum;

			if (Minimum != null && Maximum != null)
			{
				// A maximum below the minimum is a schema error; equal bounds are allowed and
				// allow exactly one value.
				if (opr_g.CompareTo(Maximum.Value, Minimum.Value) < 0) schemaParseError("範囲の定義が不正です : min=" + Minimum.Value + ", max=" + Maximum.Value);
			}

			if (Minimum != null)
			{
				// Repeats the clamp on the typed copy; after clampDefault the value is already
				// inside the range.
				if (opr_g.CompareTo(DefaultRawValue, Minimum.Value) < 0) DefaultRawValue = Minimum.Value; //緩い補正
			}
			if (Maximum != null)
			{
				if (0 < opr_g.CompareTo(DefaultRawValue, Maximum.Value)) DefaultRawValue = Maximum.Value; //緩い補正
			}
		}


		/// <summary> 最小値 : minimum </summary>
		public G? Minimum { get; private set; }
		/// <summary> 最大値 : maximum </summary>
		public G? Maximum { get; private set; }



		/// <summary>
		/// Both bounds are inclusive: with minimum 1 and maximum 3, the values 1 and 3 pass and 0
		/// and 4 fail.
		/// </summary>
		protected bool checkRange(G src)
		{
			if (Minimum != null)
			{
				if (opr_g.CompareTo(src, Minimum.Value) < 0) return false;
			}
			if (Maximum != null)
			{
				if (0 < opr_g.CompareTo(src, Maximum.Value)) return false;
			}

			return true;
		}

		/// <summary>
		/// Same inclusive test as checkRange, but a value outside the range throws FormatException
		/// through yamlParseError instead of returning false.
		/// </summary>
		protected G checkCastRange(G src)
		{
			if (Minimum != null)
			{
				if (opr_g.CompareTo(src, Minimum.Value) < 0)
				{
					yamlParseError("最小値を超えています : min=" + Minimum.Value + ", value=" + src);
					return Minimum.Value;
				}
			}
			if (Maximum != null)
			{
				if (0 < opr_g.CompareTo(src, Maximum.Value))
				{
					yamlParseError("最大値を超えています : max=" + Maximum.Value + ", value=" + src);
					return Maximum.Value;
				}
			}

			return src;
		}

		//----------------------------------------

		/// <summary> OPTION: シリアライズ処理 </summary>
		protected override void serializeCore(Dictionary<string, object> ret)
		{
			if (Minimum != null) ret.Add("minimum", Minimum);
			if (Maximum != null) ret.Add("maximum", Maximum);
			// new G() is zero for numeric types, so a default of 0 is omitted, which matches
			// deserializeCore using 0 when "default" is missing.
			if (opr_g.CompareTo(DefaultRawValue, new G()) != 0) ret.Add("default", DefaultRawValue);
		}
	}

	/// <summary> スキーマ要素(number) </summary>
	public sealed class NumberSchema : SchemaNumericalStruct<NumberValue, double>
	{
		public const string NAME = "number";

		public NumberSchema
		(
			string	description			= null,
			bool	isOptional			= false,
			double	defaultRawValue		= 0,
			double? minimum				= null,
			double? maximum				= null
		)
			: base(description, isOptional, defaultRawValue, minimum, maximum)
		{
			
		}

		public override Ex validate(object target)
		{
			// Only these boxed types count as numbers; others such as decimal, byte or a numeric
			// string fail with "Invalid type" before the range test.
			if (!(target is double) && !(target is float) && 
				!(target is long) && !(target is int) && 
				!(target is short) && !(target is sbyte)) return simpleVldRet(target, "Invalid type");
			if (!checkRange(PMath.NumericalConvert.ToDouble(target))) return simpleVldRet(target, "Target value, is out of range");
			return null;
		}

		public override NumberValue parse(object target)
		{
			return new NumberValue(this, cast(target));
		}

		public override double cast(object target)
		{
			// float and the integer types are widened to double through NumericalConvert, and the
			// result must still fall inside the range.
			if (target is double) return checkCastRange((double)target);
			if (target is float
				|| target is long
				|| target is int
				|| target is short
				|| target is sbyte) return checkCastRange(PMath.NumericalConvert.ToDouble(target));

			yamlParseError("キャストに失敗 : " + target + " → double");
			return DefaultRawValue;
		}
	}
	/// <summary> スキーマ要素(integer) </summary>
	public sealed class IntegerSchema : SchemaNumericalStruct<IntegerValue, long>
	{
		public const string NAME = "integer";

		public IntegerSchema
		(
			string	description			= null,
			bool	isOptional			= false,
			long	defaultRawValue		= 0,
			long?	minimum				= null,
			long?	maximum				= null
		)
			: base(description, isOptional, defaultRawValue, minimum, maximum)
		{
			
		}

		public override Ex validate(object target)
		{
			// A boxed double is rejected even when it holds a whole number, such as 3.0.
			if (!(target is long) && !(target is int) && !(target is short) && !(target is sbyte)) return simpleVldRet(target, "Invalid type");
			if (!checkRange(PMath.NumericalConvert.ToInt64(target))) return simpleVldRet(target, "Target value is out of range");
			return null;
		}

		public override IntegerValue parse(object target)
		{
			return new IntegerValue(this, cast(target));
		}

		public override long cast(object target)
		{
			if (target is long) return checkCastRange((long)target);
			if (target is int
				|| target is short
				|| target is sbyte) return checkCastRange(PMath.NumericalConvert.ToInt64(target));

			yamlParseError("キャストに失敗 : " + target + " → Int64");
			return DefaultRawValue;
		}
	}
	/// <summary> スキーマ要素(bool) </summary>
	public sealed class BooleanSchema : SchemaSimple<BooleanValue, bool>
	{
		public const string NAME = "boolean";

		public BooleanSchema(string description = null, bool isOptional = false, bool defaultRawValue = false)
			:base(description, isOptional, defaultRawValue)
		{
			
		}

		public override Ex validate(object target)
		{
			// Integer types are accepted because cast maps them to bool; the value itself is not
			// checked, so 2 also passes.
			if (target is bool || target is long || target is int || target is short || target is sbyte) return null;
			return simpleVldRet(target, "Invalid type");
		}

		public override BooleanValue parse(object target)
		{
			return new BooleanValue(this, cast(target));
		}

		public override bool cast(object target)
		{
			if (target is bool) return (bool)target;
			// Only exactly 1 maps to true; 0, 2 and -1 all give false.
			if (target is long) return (long)target == 1;
			if (target is int) return (int)target == 1;
			if (target is short) return (short)target == 1;
			if (target is sbyte) return (sbyte)target == 1;

			yamlParseError("キャストに失敗 : " + target + " → bool");
			return false;
		}

		protected override void serializeCore(Dictionary<string, object> ret)
		{
			// Only a true default is written, since a missing default deserializes as false.
			if (DefaultRawValue) ret.Add("default", DefaultRawValue);
		}
	}
	/// <summary> スキーマ要素(string) </summary>
	public sealed class StringSchema : SchemaSimple<StringValue, string>
	{
		public const string NAME = "string";


		public StringSchema(string description = null, bool isOptional = false, string defaultRawValue = "")
			:base(description, isOptional, defaultRawValue)
		{
			
		}

		public override Ex validate(object target)
		{
			// null is accepted as a string value, which cast returns unchanged.
			if (target == null || target is string) return null;
			return simpleVldRet(target, "Invalid type");
		}

		public override StringValue parse(object target)
		{
			return new StringValue(this, cast(target));
		}

		public override string cast(object target)
		{
			// A direct reference cast: null passes through, and any non-string target throws
			// InvalidCastException.
			return (string)target;
		}

		protected override void serializeCore(Dictionary<string, object> ret)
		{
			// Empty and null defaults are both omitted, and both are read back as null by
			// deserializeCore.
			if (DefaultRawValue != null && DefaultRawValue != "") ret.Add("default", DefaultRawValue);
		}
	}
	/// <summary> スキーマ要素(null) </summary>
	public sealed class NullSchema : SchemaSimple<NullValue, object>
	{
		public const string NAME = "null";


		public NullSchema(string description = null, bool isOptional = false)
			:base(description, isOptional, null)
		{
			
		}

		public override Ex validate(object target)
		{
			// Only a null target passes.
			if (target == null) return null;
			return simpleVldRet(target, "Invalid type");
		}

		public override NullValue parse(object target)
		{
			// The target is not inspected; parse always yields a NullValue holding null.
			return new NullValue(this);
		}

		public override object cast(object target)
		{
			if (target == null) return null;
			yamlParseError("キャストに失敗 : " + target + " → null");
			return null;
		}
	}
	/// <summary> スキーマ要素(object) </summary>
	public sealed class ObjectSchema : SchemaSimple<ObjectValue, Dictionary<string, object>>
	{
		public const string NAME = "object";

		/// <summary>
		/// Named properties by exact key; these take precedence over patterns in validation,
		/// parsing and the indexer.
		/// </summary>
		private Dictionary<string, SchemaBase> map_ = new Dictionary<string, SchemaBase>();
		/// <summary>
		/// Pattern properties keyed by compiled Regex; a key matches when the regex finds a match
		/// anywhere in it.
		/// </summary>
		private Dictionary<Regex, SchemaBase> patternMap_ = new Dictionary<Regex, SchemaBase>();

		/// <summary> スキーマ要素(object)のコンストラクタ。subTypes が null だと内部型も Any指定とみなす。 </summary>
		public ObjectSchema
		(
			IEnumerable<KeyValuePair<string, SchemaBase>>	properties			= null,
			IEnumerable<KeyValuePair<Regex, SchemaBase>>	patternProperties	= null,
			string			description								= null,
			bool			isOptional								= false,
			bool			allowAdditionalProperties				= false,
			long?			minProperties							= null,
			long?			maxProperties							= null,
			string			commonClassName							= null
		)
			: base(description, isOptional, null)
		{
			CommonClassName	= commonClassName;

			if(properties != null)
			{
				// Dictionary.Add throws ArgumentException if the same property name appears twice.
				foreach (var i in properties) map_.Add(i.Key, i.Value);
			}
			if (patternProperties != null)
			{
				foreach (var i in patternProperties) patternMap_.Add(i.Key, i.Value);
			}
			if (properties == null && patternProperties == null)
			{
				// With neither named nor pattern properties, "^" matches every key, so any
				// property is accepted and read as an optional AnySchema.
				patternMap_.Add(new Regex("^"), new AnySchema(null, true, null));
			}

			AllowAdditionalProperties	= allowAdditionalProperties;


			// Required count is the number of non-optional named properties, and the total count
			// is the number of all named properties; both enumerate properties again, so a lazy
			// sequence is evaluated once more here.
			var propRequireCount	= properties != null ? properties.Count(i => !i.Value.IsOptional) : 0;
			var propTotalCount		= properties != null ? properties != null ? properties.Count() : 0 : 0;

			MaxProperties	= maxProperties;
			// Without minProperties, the minimum equals the required count, so an object with 2
			// required and 1 optional property gets MinProperties 2.
			MinProperties	= minProperties != null ? (long)minProperties : propRequireCount;


			// 範囲チェック
			if (MaxProperties != null		&& MaxProperties < MinProperties) schemaParseError("範囲の定義が不正です : minProperties=" + MinProperties + ", maxProperties=" + MaxProperties);
			// minProperties may not be less than the number of required properties, since those
			// are always present in valid data.
			if (MinProperties < propRequireCount) schemaParseError("範囲の定義が不正です : minItems=" + MinProperties);
			if (MaxProperties != null		&& MaxProperties < propRequireCount) schemaParseError("範囲の定義が不正です : maxItems=" + MaxProperties);
			// 追加プロパティがないのに補正対象にしおう
			if (!AllowAdditionalProperties && patternMap_.Count() == 0)
			{
				// With no extra or pattern keys allowed, the property count is limited to the
				// named set, so both bounds must lie between the required and total counts.
				if (MinProperties < propRequireCount || propTotalCount < MinProperties)
				{
					schemaParseError("範囲の定義が不正です : minItems=" + MinProperties + ", properties.Count=" + propRequireCount + "～" + propTotalCount);
				}
				if (MaxProperties != null &&
					(MaxProperties < propRequireCount || propTotalCount < (long)MaxProperties))
				{
					schemaParseError("範囲の定義が不正です : maxItems=" + MaxProperties + ", properties.Count=" + propRequireCount + "～" + propTotalCount);
				}
				// Clamps both bounds into [required, total]. Example: 2 required of 3 named and no
				// maxProperties gives MinProperties 2 and MaxProperties 3.
				MinProperties = Math.Max(propRequireCount, Math.Min(MinProperties, propTotalCount));
				MaxProperties = MaxProperties != null ? Math.Max(propRequireCount, Math.Min((long)MaxProperties, propTotalCount)) : propTotalCount;
			}
		}


		/// <summary> オブジェクトの中身の定義コレクション の読み取り専用インタフェース </summary>
		public IEnumerable<KeyValuePair<string, SchemaBase>> Properties
		{
			get { return map_; }
		}
		/// <summary> オブジェクトの中身の正規表現定義コレクション の読み取り専用インタフェース </summary>
		public IEnumerable<KeyValuePair<Regex, SchemaBase>> PatternProperties
		{
			get { return patternMap_; }
		}
		/// <summary> オブジェクトに追加のプロパティを付与してもいいか : additionalProperties </summary>
		public bool AllowAdditionalProperties { get; private set; }
		/// <summary> プロパティの最小数 : minProperties </summary>
		public long MinProperties { get; private set; }
		/// <summary> プロパティの最大数 : maxProperties </summary>
		public long? MaxProperties { get; private set; }
		/// <summary> 共通クラス名 </summary>
		public string CommonClassName { get; private set; }



		/// <summary> 子要素の取得 </summary>
		public SchemaBase this[string key]
		{
			// Finds the schema for a key: an exact named property first, otherwise the single
			// matching pattern.
			get
			{
				if (patternMap_ == null) return map_[key];
				if (map_.ContainsKey(key)) return map_[key];
				// Single throws InvalidOperationException when no pattern matches the key, or when
				// more than one does.
				return patternMap_.Single(i => i.Key.Match(key).Success).Value;
			}
		}

		/// <summary> スキーマからのチェック </summary>
		public override Ex validate(object target)
		{
			// null and an empty list, which is how an empty YAML value can arrive, both count as a
			// valid empty object.
			if (target == null) return null;
			if (target is IList<object> && ((IList<object>)target).Count == 0) return null;
			// Requires exactly a Dictionary<string, object>; a Dictionary<object, object> fails
			// here, unlike in deserialize.
			if (!(target is Dictionary<string, object>)) return simpleVldRet(target, "Invalid type");

			var dic = (Dictionary<string, object>)target;
			if (!AllowAdditionalProperties || patternMap_ != null)
			{
				// pattern条件に合致した数の検査用。
				Dictionary<Regex, int> patternCheck = null;
				if (patternMap_ != null)
				{
					patternCheck = new Dictionary<Regex, int>();
					// Counts how many data keys each pattern claims, so required patterns can be
					// checked after the loop.
					foreach (var i in patternMap_) patternCheck.Add(i.Key, 0);
				}

				// プロパティの中身チェック
				foreach (var i in dic)
				{
					if (!map_.ContainsKey(i.Key))
					{
						// パターンプロパティの検査
						if (patternMap_ != null)
						{
							// The first regex in the pattern dictionary's enumeration order that
							// matches the key wins, and the other matching patterns are not tried.
							var patternRegex = patternMap_.Keys.FirstOrDefault(j => j.Match(i.Key).Success);
							if (patternRegex != null)
							{
								var patternRet = patternMap_[patternRegex].validate(i.Value);
								if (patternRet != null) return simpleVldRet(target, null, patternRet);
								patternCheck[patternRegex]++;
								continue;
							}
						}

						// A key matched by neither a named property nor a pattern is rejected only
						// when additional properties are disallowed.
						if (!AllowAdditionalProperties) return simpleVldRet(target, "Invalid additional property : " + i.Key);
					}
				}
				// プロパティが存在すべきか(optional要素持ち)の確認
				if (patternMap_ != null)
				{
					foreach (var i in patternMap_)
					{
						// A non-optional pattern must match at least one key; with the "^"
						// catch-all, which is optional, this never fails.
						if (i.Value.IsOptional) continue;
						if (patternCheck[i.Key] == 0) return simpleVldRet(target, "Property is not found : " + i.Key);
					}
				}
			}

			foreach (var i in map_)
			{
				// A missing optional property is skipped; a missing required one fails before any
				// later property is validated.
				if (!dic.ContainsKey(i.Key))
				{
					if (i.Value.IsOptional) continue;
					return simpleVldRet(target, "Property is not found : " + i.Key);
				}

				var subVld = i.Value.validate(dic[i.Key]);
				if (subVld != null) return simpleVldRet(target, null, subVld);
			}

			// The minimum is always enforced, while the maximum below is only enforced when
			// additional properties are disallowed.
			if(dic.Count < MinProperties) return simpleVldRet(target, "Properties count is out of range");
			if (!AllowAdditionalProperties && MaxProperties != null && (long)MaxProperties < dic.Count) return simpleVldRet(target, "Properties count is out of range");

			return null;
		}

		/// <summary> 不正な入力だと型付けされていない要素は自動的に Any型へと変換され取得される </summary>
		public override ObjectValue parse(object target)
		{
			// A null target gives null rather than an ObjectValue, so callers must check before
			// using the indexer.
			if (target == null) return null;
			// parse maps each entry to a value node, and keys that no schema covers become
			// AnyValue through a throwaway optional AnySchema.
			return new ObjectValue(this, parseOrCastCore(target, (type, obj) => type.parseAsBase(obj), obj => new AnySchema(null, true).parseAsBase(obj)));
		}

		public override Dictionary<string, object> cast(object target)
		{
			if (target == null) return null;
			// cast converts covered entries through their schemas and copies uncovered entries
			// unchanged.
			return parseOrCastCore(target, (type, obj) => type.castAsObj(obj), obj => obj);
		}


		//====================================================================================================
		// private/protected
		//====================================================================================================
		/// <summary> parse, cast で共通の処理 </summary>
		private Dictionary<string, T> parseOrCastCore<T>(object target, Func<SchemaBase, object, T> coreFunc, Func<object, T> coreFuncForTypeAny)
		{
			// An empty list becomes an empty map; any other non-dictionary target throws
			// InvalidCastException.
			var dic = (target is IList<object> && ((IList<object>)target).Count == 0) ? new Dictionary<string, object>() : (Dictionary<string, object>)target;
			var ret = new Dictionary<string, T>();

			// 規定値
			foreach (var schema in map_)
			{
				if (schema.Value.IsOptional && !dic.ContainsKey(schema.Key)) continue;
				// A required property missing from the data throws KeyNotFoundException from
				// dic[schema.Key], not FormatException.
				ret.Add(schema.Key, coreFunc(schema.Value, dic[schema.Key]));
			}
			// 不定でいいかハッシュ内で判定。
			if (AllowAdditionalProperties || patternMap_ != null)
			{
				foreach (var i in dic)
				{
					if (map_.ContainsKey(i.Key)) continue;
					if (patternMap_ != null)
					{
						// Uses the same first-match order as validate, so parsing picks the same
						// pattern schema for a key.
						var patternRegex = patternMap_.Keys.FirstOrDefault(j => j.Match(i.Key).Success);
						if (patternRegex != null)
						{
							ret.Add(i.Key, coreFunc(patternMap_[patternRegex], i.Value));
							continue;
						}
					}

					// yamlParseError throws, so an uncovered key aborts the whole parse when
					// additional properties are disallowed.
					if (!AllowAdditionalProperties)
					{ yamlParseError("スキーマに準じていません : ( 不正な追加プロパティ : " + i.Key + " )"); return null; }
					ret.Add(i.Key, coreFuncForTypeAny(i.Value));
				}
			}

			//最小/最大要素数の生値チェック
			if (ret.Count < MinProperties) yamlParseError("最小要素数を超えています : minProperties=" + MinProperties + ", value.Count=" + ret.Count);
			// Unlike validate, both count bounds are enforced here whether or not additional
			// properties are allowed.
			if (MaxProperties != null && (long)MaxProperties < ret.Count) yamlParseError("最大要素数を超えています : maxProperties=" + MaxProperties + ", value.Count=" + ret.Count);

			return ret;
		}


		//----------------------------------------

		protected override void serializeCore(Dictionary<string, object> ret)
		{
			// プロパティ
			if (map_.Count != 0){
				var dic = new Dictionary<string, object>();
				foreach (var i in map_) dic.Add(i.Key, i.Value.serialize());
				ret.Add("properties", dic);
			}
			// 正規表現プロパティ
			if (patternMap_. Count != 0)
			{
				var dic2 = new Dictionary<string, object>();
				// Regex.ToString returns the source pattern, so the keys read back with
				// deserialize; the implicit "^" catch-all is written out as a pattern too.
				foreach (var i in patternMap_) dic2.Add(i.Key.ToString(), i.Value.serialize());
				ret.Add("patternProperties", dic2);
			}

			// additionalProperties is written in both cases, so deserializing the output does not
			// fall back to the default of true.
			if (!AllowAdditionalProperties) ret.Add("additionalProperties", AllowAdditionalProperties);
			// 追加プロパティ可能なら
			if (AllowAdditionalProperties)
			{
				ret.Add("additionalProperties", AllowAdditionalProperties);
				var propRequireCount = 0;
				foreach (var i in Properties) if(!i.Value.IsOptional) propRequireCount++;
				// minProperties is written only when it exceeds the required count, because
				// deserialization derives that value when the key is absent; when additional
				// properties are disallowed, neither count is written, since the constructor
				// clamps both to the named set.
				if (propRequireCount < MinProperties) ret.Add("minProperties", MinProperties);
				if (MaxProperties != null) ret.Add("maxProperties", MaxProperties);
			}
		}
	}

	/// <summary> スキーマ要素(Array) </summary>
	public sealed class ArraySchema : SchemaSimple<ArrayValue, List<object>>
	{
		public const string NAME = "array";



		/// <summary> スキーマ要素(Array)のコンストラクタ。subTypes が null だと内部型も Any指定とみなす。 </summary>
		public ArraySchema
		(
			SchemaBase	item,
			string		description = null,
			bool		isOptional	= false,
			long?		minItems	= null,
			long?		maxItems	= null
		)
			: base(description, isOptional, null)
		{
			// A null item schema means any element is accepted, and missing bounds become 0 and
			// unlimited.
			Item		= item != null ? item : new AnySchema(null, true);
			MinItems	= minItems == null ? 0 : (long)minItems;
			MaxItems	= maxItems;

			// The order-of-bounds check runs first, so minItems 5 with maxItems 2 reports both
			// values before the negative checks.
			if (MaxItems != null	&& MaxItems < MinItems) schemaParseError("範囲の定義が不正です : minItems=" + MinItems +", maxItems=" + MaxItems);
			if (MinItems < 0) schemaParseError("範囲の定義が不正です : minItems=" + MinItems);
			if (MaxItems != null && MaxItems < 0) schemaParseError("範囲の定義が不正です : maxItems=" + MaxItems);
		}





		/// <summary> 要素の型定義 </summary>
		public SchemaBase Item { get; private set; }

		/// <summary> 要素の最小数 : minItems </summary>
		public long MinItems { get; private set; }
		/// <summary> 要素の最大数 : maxItems </summary>
		public long? MaxItems { get; private set; }


		public override Ex validate(object target)
		{
			// Any IList<object> is accepted, but a map or scalar is not.
			if (!(target is IList<object>)) return simpleVldRet(target, "Invalid type");
			var arry = (IList<object>)target;

			foreach (var i in arry)
			{
				var vld = Item.validate(i);
				if (vld != null) return simpleVldRet(target, null, vld);
			}

			// Elements are validated before the length, so a bad element is reported even when the
			// count is also out of range.
			if(arry.Count	< MinItems) return simpleVldRet(target, "Properties count is out of range");
			if(MaxItems		!= null && (long)MaxItems < arry.Count) return simpleVldRet(target, "Properties count is out of range");

			return null;
		}

		public override ArrayValue parse(object target)
		{
			// Every element goes through the same Item schema, and the resulting list is wrapped
			// in an ArrayValue.
			return new ArrayValue(this, parseOrCastCore(target, (type, obj) => type.parseAsBase(obj)));
		}

		public override List<object> cast(object target)
		{
			return parseOrCastCore(target, (type, obj) => type.castAsObj(obj));
		}

		/// <summary>
		/// Always writes "items", even for the default AnySchema, and writes minItems only when it
		/// is above the implied 0.
		/// </summary>
		protected override void serializeCore(Dictionary<string, object> ret)
		{
			// 要素の型
			ret.Add("items", Item.serialize());
			// 配列要素数
			if (0 < MinItems) ret.Add("minItems", MinItems);
			if (MaxItems != null) ret.Add("maxItems", MaxItems);
		}

		//==================================================
		private List<T> parseOrCastCore<T>(object target, Func<SchemaBase, object, T> coreFunc)
		{
			// A direct cast: a non-list target throws InvalidCastException, and a null target
			// throws when the loop starts.
			var arry	= (IList<object>)target;
			var ret		= new List<T>();
			foreach (var i in arry)
			{
				ret.Add(coreFunc(Item, i));
			}

			//最小/最大要素数の生値チェック
			if (ret.Count < MinItems) yamlParseError("最小要素数を超えています : minProperties=" + MinItems + ", value.Count=" + ret.Count);
			if (MaxItems != null && (long)MaxItems < ret.Count) yamlParseError("最大要素数を超えています : maxProperties=" + MaxItems + ", value.Count=" + ret.Count);

			return ret;
		}
	}

	/// <summary> スキーマ要素(Any) </summary>
	public sealed class AnySchema : SchemaSimple<AnyValue, object>
	{
		public const string NAME = "any";



		public AnySchema(string description = null, bool isOptional = false, object defaultRawValue = null)
			:base(description, isOptional, defaultRawValue)
		{
			
		}

		public override Ex validate(object target)
		{
			// Every input, including null, is valid.
			return null;
		}

		public override AnyValue parse(object target)
		{
			return new AnyValue(this, cast(target));
		}

		public override object cast(object target)
		{
			// Returns the target itself, with no copy or conversion.
			return target;
		}

		protected override void serializeCore(Dictionary<string, object> ret)
		{
			if (DefaultRawValue != null) ret.Add("default", DefaultRawValue);
		}
	}
	/// <summary> ノードの値クラス </summary>
	public abstract class ValueBase
	{
		/// <summary> スキーマの取得 </summary>
		public abstract SchemaBase NodeTypeAsBase{ get; }

		/// <summary> 値の取得する。 </summary>
		public abstract object ValueAsObject{ get; }


		protected ValueBase(){}



		/// <summary>
		/// Builds a value node of the class that matches the schema. Scalar values are unboxed
		/// directly, so the boxed type must match exactly: a boxed long passed for a NumberSchema
		/// throws InvalidCastException. Object and array schemas get a node with no contents.
		/// </summary>
		static public ValueBase createFromRawValue(object value, SchemaBase type)
		{
			if		(type is NumberSchema)	return new NumberValue((NumberSchema)type, (double)value);
			else if (type is IntegerSchema)	return new IntegerValue((IntegerSchema)type, (long)value);
			else if (type is BooleanSchema)	return new BooleanValue((BooleanSchema)type, (bool)value);
			else if (type is StringSchema)	return new StringValue((StringSchema)type, (string)value);
			else if (type is NullSchema)	return new NullValue((NullSchema)type);
			else if (type is ObjectSchema)	return new ObjectValue((ObjectSchema)type, null);
			else if (type is ArraySchema)	return new ArrayValue((ArraySchema)type, null);
			else if (type is AnySchema)		return new AnyValue((AnySchema)type, value);

			// Reached only for a schema class outside the eight handled above.
			throw new ArgumentException("type");
		}
	}
	/// <summary> ノードの値クラス(値・双方通信) </summary>
	public abstract class ValueSimple<T, G> : ValueBase where T :SchemaBase
	{
		/// <summary>
		/// Stores the schema reference and the converted value; each subclass fixes the schema type
		/// and the value type.
		/// </summary>
		public ValueSimple(T type, G value)
		{
			NodeType = type;
			Value = value;
		}


		/// <summary> スキーマの取得  </summary>
		public T NodeType { get; protected set; }

		public G Value { get; protected set; }

		public override SchemaBase NodeTypeAsBase { get { return NodeType; } }
		public override object ValueAsObject { get { return Value; } }
	}

	/// <summary> ノードの値クラス(number) </summary>
	public sealed class NumberValue : ValueSimple<NumberSchema, double>
	{
		public NumberValue(NumberSchema type, double value) : base(type, value) { }
	}

	/// <summary> ノードの値クラス(integer) </summary>
	public sealed class IntegerValue : ValueSimple<IntegerSchema, long>
	{
		public IntegerValue(IntegerSchema type, long value) : base(type, value) { }
	}

	/// <summary> ノードの値クラス(bool) </summary>
	public sealed class BooleanValue : ValueSimple<BooleanSchema, bool>
	{
		public BooleanValue(BooleanSchema type, bool value) : base(type, value) { }
	}
	/// <summary> ノードの値クラス(string) </summary>
	public sealed class StringValue : ValueSimple<StringSchema, string>
	{
		public StringValue(StringSchema type, string value) : base(type, value) { }
	}

	/// <summary> ノードの値クラス(null) </summary>
	public sealed class NullValue : ValueSimple<NullSchema, object>
	{
		public NullValue(NullSchema type) : base(type, null) { }
	}

	/// <summary> ノードの値クラス(object) </summary>
	public sealed class ObjectValue : ValueSimple<ObjectSchema, IEnumerable<KeyValuePair<string, ValueBase>>>
	{
		/// <summary>
		/// The same dictionary as Value, kept with its concrete type for key lookups; it is null
		/// when the node came from createFromRawValue.
		/// </summary>
		private Dictionary<string, ValueBase> dic_;

		public ObjectValue(ObjectSchema type, Dictionary<string, ValueBase> value) : base(type, value)
		{
			dic_ = value;
		}

		/// <summary> プロパティへの参照アクセス  </summary>
		public ValueBase this[string key]
		{
			get
			{
				// Optionality comes from the property's schema, found by exact name or pattern, so
				// an unknown key throws from the schema indexer before any data lookup.
				if (NodeType[key].IsOptional)
				{
					ValueBase ret;
					if (dic_ != null && dic_.TryGetValue(key, out ret)) return ret;
					// An optional property absent from the data yields a fresh value from its
					// schema default, for example 0 for an optional integer with no default.
					return createFromRawValue(NodeType[key].DefaultRawValueAsObject, NodeType[key]);
				}
				// A required key is read directly and throws KeyNotFoundException if the data
				// lacks it.
				return dic_[key];
			}
		}
	}

	/// <summary> ノードの値クラス(array) </summary>
	public sealed class ArrayValue : ValueSimple<ArraySchema, IList<ValueBase>>
	{
		private IList<ValueBase> list_;

		public ArrayValue(ArraySchema type, IList<ValueBase> value) : base(type, value)
		{
			list_ = value;
		}
		
		/// <summary> プロパティへの参照アクセス  </summary>
		public ValueBase this[int index]
		{
			get
			{
				// The test uses the array schema's own optional flag, not the element schema's.
				if (NodeType.IsOptional)
				{
					if(list_ != null && 0 <= index && index < list_.Count && list_[index] != null) return list_[index];
					// An out-of-range index or a null slot yields a fresh value built from the
					// array schema itself, which is an ArrayValue with no list.
					return createFromRawValue(NodeType.DefaultRawValueAsObject, NodeType);
				}
				// A non-optional array indexes the list directly, so a bad index throws
				// ArgumentOutOfRangeException.
				return list_[index];
			}
		}

	}

	/// <summary> ノードの値クラス(any) </summary>
	public sealed class AnyValue : ValueSimple<AnySchema, object>
	{
		/// <summary>
		/// Holds whatever raw object AnySchema.cast returned, without conversion.
		/// </summary>
		public AnyValue(AnySchema type, object value) : base(type, value) { }
	}
}
