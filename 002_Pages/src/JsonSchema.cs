/*
 * Models a restricted JSON schema and reads values against it. Parsed JSON data (dictionaries,
 * lists, strings and numbers) goes into SchemaBase.deserialize, which gathers each key's setting.
 * deserializeCore checks that each setting suits the declared type and builds one of eight schema
 * classes; object and array schemas recurse into their child definitions. A schema can then
 * validate a raw value (null on success, else a chain of ValidateErrorInfo), cast it to plain CLR
 * values, or parse it into typed value wrappers. Cast and parse throw FormatException on bad data,
 * and serialize turns a schema back into the dictionary shape that deserialize reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// クラスJsonSchema。
/// ※ 制限がけっこうキツいです
/// </summary>
public sealed class JsonSchema
{
	//-----------------------------------------------------------------------
	// Class

	/// <summary>
	/// スキーマ基本クラス。
	/// </summary>
	public abstract class SchemaBase
	{
		/// <summary>
		/// スキーマ情報が正しい形式で設定されていない場合に呼び出します。
		/// </summary>
		/// <param name="mes">エラーメッセージ。</param>
		protected static void schemaParseError(string mes) {
			// Every schema-definition problem ends here as a FormatException with a fixed prefix.
			// Because this method always throws, callers such as deserializeCore can treat each
			// call as the end of that path.
			throw new System.FormatException( "[JSONスキーマパースエラー]\n" + mes ) ;
		}

		/// <summary>
		/// 有効性検証時にエラーが発生した場合に呼び出します。
		/// </summary>
		/// <param name="target">チェック対象オブジェクト。</param>
		/// <param name="message">エラーメッセージ。</param>
		/// <param name="innerError">内部例外情報。</param>
		/// <returns>検証結果情報。</returns>
		protected virtual ValidateErrorInfo simpleVldRet(object target, string message, ValidateErrorInfo innerError = null) {
			{
				// The result describes the failing value and then this schema, so a chain of
				// wrapped errors shows one target-to-schema pair per nesting level.
				string msgtgt ;
				{
					// Starts from the target's ToString, or "null". For a Dictionary<string,
					// object> it also lists every pair. A dictionary holding key a with value 1
					// gives "{ type : <its ToString>, data : { a : 1, } }".
					msgtgt = "{ type : " + ( ( target == null ) ? "null" : target.ToString() ) ;
					if( target is Dictionary<string, object> ) {
						var tgt = (Dictionary<string, object>)target ;
						msgtgt += ", data : { " ;
						foreach( var i in tgt ) {
							msgtgt += i.Key + " : " + i.Value + ", " ;
						}
						msgtgt += "}" ;
					}
					msgtgt += " }" ;
				}
				// The runtime class name, such as IntegerSchema, plus the description tells the
				// reader which node of a nested schema rejected the value.
				string msgschm = msgtgt
					+ " → "
					+ "{ type : " + (this.GetType().Name)
					+ ", desc : " + this.Description
					+ " }" ;
				// Parents that wrap a child's error pass a null message, so their text is only the
				// target-to-schema description. Otherwise the reason comes first, followed by " |
				// " and the description.
				message = ( message == null ) ? ( msgschm ) : ( message + " | " + msgschm ) ;
			}
			// innerError links to the child's failure, so a caller can follow InnerError down to
			// the deepest node that failed.
			return new ValidateErrorInfo( message, innerError ) ;
		}

		/// <summary>
		/// 検証エラー情報を扱います。
		/// </summary>
		public sealed class ValidateErrorInfo
		{
			/// <summary>
			/// エラーの内容を示す文字列を取得します。
			/// </summary>
			public string Message { get; private set; }

			/// <summary>
			/// 内部例外情報を取得します。
			/// </summary>
			public ValidateErrorInfo InnerError { get; private set; }

			/// <summary>
			/// インスタンスを初期化します。
			/// </summary>
			/// <param name="message">エラーメッセージ。</param>
			/// <param name="innerError">内部例外情報。</param>
			public ValidateErrorInfo(string message, ValidateErrorInfo innerError = null) {
				// Both properties have private setters, so an error record cannot change after it
				// is built.
				Message = message ;
				InnerError = innerError ;
			}
		}

		//-----------------------------------------------------------------------
		// Constructor and Property

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		public SchemaBase(string description,
						  bool isOptional,
						  object defaultRawValue) {
			Description = description ;
			IsOptional = isOptional ;
			// The base keeps the default boxed as object. Numerical subclasses pass an already
			// clamped value here, because this setter is private and cannot be corrected later.
			DefaultRawValueAsObject = defaultRawValue ;
		}

		/// <summary>
		/// ノードの説明を取得するプロパティです。
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// ノードがオプションかどうかを取得するプロパティです。
		/// </summary>
		public bool IsOptional { get; private set; }

		/// <summary>
		/// ノードのデフォルト値を取得するプロパティです。
		/// </summary>
		public ValueBase DefaultRawValueAsBase {
			// Each read builds a new wrapper through createFromRawValue. The stored default must
			// therefore unbox to the exact type that method expects for this schema, such as
			// double for NumberSchema or long for IntegerSchema.
			get { return ValueBase.createFromRawValue( DefaultRawValueAsObject, this ) ; }
		}

		/// <summary>
		/// ノードのデフォルト値を取得するプロパティです。
		/// </summary>
		public object DefaultRawValueAsObject { get; private set; }

		//-----------------------------------------------------------------------
		// Method

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public abstract ValidateErrorInfo validate(object target) ;

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。</returns>
		public abstract ValueBase parseAsBase(object target) ;

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public abstract object castAsObj(object target) ;

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <returns>シリアライズ化したスキーマ情報。</returns>
		public object serialize() {
			// The output is a plain dictionary whose keys match the ones deserialize accepts, so
			// serialize followed by deserialize rebuilds an equivalent schema.
			var ret = new Dictionary<string, object>() ;

			string type = null ;
			{
				// The type name comes from the runtime class and matches the NAME constants that
				// deserializeCore switches on. A subclass outside these eight throws
				// SystemException.
				if( this is NumberSchema ) {
					type = "number" ;
				} else if( this is IntegerSchema ) {
					type = "integer" ;
				} else if( this is BooleanSchema ) {
					type = "boolean" ;
				} else if( this is StringSchema ) {
					type = "string" ;
				} else if( this is NullSchema ) {
					type = "null" ;
				} else if( this is ObjectSchema ) {
					type = "object" ;
				} else if( this is ArraySchema ) {
					type = "array" ;
				} else if( this is AnySchema ) {
					type = "any" ;
				} else {
					throw new System.SystemException() ;
				}
			}
			ret.Add( "type", type ) ;

			// Description and optional are written only when they differ from deserialize's
			// defaults (null and false), which keeps the output minimal.
			if( Description != null && Description != string.Empty ) {
				ret.Add( "description", Description ) ;
			}
			if( IsOptional ) {
				ret.Add( "optional", IsOptional ) ;
			}

			// Type-specific keys such as minimum, properties or items are added by each subclass
			// after the common keys.
			serializeCore( ret ) ;

			return ret ;
		}

		/// <summary>
		/// シリアライズ化された情報から元の情報に戻します。
		/// </summary>
		/// <param name="json">JSONオブジェクト。</param>
		/// <returns>デシリアライズされたスキーマ情報。</returns>
		public static SchemaBase deserialize(object json) {
			// A bare string is shorthand for a type with every other setting at its default, so
			// "integer" acts like a dictionary holding only type: "integer".
			if( json is string ) {
				return deserializeCore(
					jsonMap						: null,
					type						: (string)json
				) ;
			}
			// A JSON array would describe a choice between schemas. It is rejected here, and
			// schemaParseError throws before the cast below.
			if( json is IList<object> ) {
				schemaParseError( "OneOf定義は未対応です" ) ;
			}

			// Any other value must be an IDictionary<string, object>. Other types fail this cast
			// with InvalidCastException.
			var jsonObj = (IDictionary<string, object>)json ;

			// Every setting starts unset (null or false). deserializeCore treats a non-null value
			// as "key given", which is how it spots keys that do not belong to the declared type.
			string							type									= null ;
			string							description								= null ;
			bool							isOptional								= false ;
			object							defaultRawValue							= null ;
			IDictionary<string, object>		items									= null ;
			IEnumerable<KeyValuePair<string, SchemaBase>>				properties				= null ;
			IEnumerable<KeyValuePair<Regex, SchemaBase>>				patternProperties		= null ;
			bool?							allowAdditionalProperties				= null ;
			object							minimum									= null ;
			object							maximum									= null ;
			long?							minProperties							= null ;
			long?							maxProperties							= null ;
			long?							minItems								= null ;
			long?							maxItems								= null ;

			// Keys are read in any order, since all cross-checks happen later in deserializeCore.
			// A key outside this switch throws at once.
			foreach( KeyValuePair<string, object> i in jsonObj ) {
				switch( i.Key ) {
					case "type" :
						type = (string)i.Value ;
						break ;
					case "description" :
						description = (string)i.Value ;
						break ;
					case "optional" :
						{
							// optional accepts a bool or a listed integer type. For integers only
							// exactly 1 means true, so 2 or 0 give false. A value of any other
							// type, such as a double, leaves false.
							object iv = i.Value ;
							if( iv is bool ) {
								isOptional = (bool)iv ;
							} else if( iv is long ) {
								isOptional = ( (long)iv == 1 ) ;
							} else if( iv is int ) {
								isOptional = ( (int)iv == 1 ) ;
							} else if( iv is short ) {
								isOptional = ( (short)iv == 1 ) ;
							} else if( iv is sbyte ) {
								isOptional = ( (sbyte)iv == 1 ) ;
							}
						}
						break ;
					case "default" :
						defaultRawValue = i.Value ;
						break ;
					case "items" :
						// items stays a raw dictionary here. It is deserialized only once
						// deserializeCore has confirmed the type is array.
						items = (IDictionary<string, object>)i.Value ;
						break ;
					case "properties" :
						{
							var tmp = (IDictionary<string, object>)i.Value ;
							// Select is deferred, so child schemas are built only when the
							// sequence is enumerated, inside the ObjectSchema constructor, and
							// again on each enumeration. Errors in a child definition surface
							// there, not in this loop.
							properties = tmp.Select( j => new KeyValuePair<string, SchemaBase>( j.Key, deserialize( j.Value ) ) ) ;
						}
						break ;
					case "patternProperties" :
						{
							var tmp = (IDictionary<string, object>)i.Value ;
							// Each key is compiled as a .NET regular expression when the deferred
							// sequence is enumerated. An invalid pattern throws ArgumentException
							// from the Regex constructor at that point.
							patternProperties = tmp.Select( j => new KeyValuePair<Regex, SchemaBase>( new Regex( j.Key ), deserialize( j.Value ) ) ) ;
						}
						break ;
					case "additionalProperties" :
						// additionalProperties must hold a boxed bool. Any other value fails this
						// unboxing cast.
						allowAdditionalProperties = (bool)i.Value ;
						break ;
					case "minimum" :
						// minimum and maximum stay raw because their target type (double or long)
						// depends on type, which may come later in the dictionary.
						minimum = i.Value ;
						break ;
					case "maximum" :
						maximum = i.Value ;
						break ;
					case "minProperties" :
						// Count limits are converted to long straight away through
						// PMath.NumericalConvert, whatever numeric type the JSON reader produced.
						minProperties = PMath.NumericalConvert.ToInt64( i.Value ) ;
						break ;
					case "maxProperties" :
						maxProperties = PMath.NumericalConvert.ToInt64( i.Value ) ;
						break ;
					case "minItems" :
						minItems = PMath.NumericalConvert.ToInt64( i.Value ) ;
						break ;
					case "maxItems" :
						maxItems = PMath.NumericalConvert.ToInt64( i.Value ) ;
						break ;
					case "class" :
						// 今は何もしない
						break ;
					default :
						schemaParseError( "未対応のキーです:" + i.Key ) ;
						break ;
				}
			}

			// All collected settings are forwarded; deserializeCore decides whether they fit the
			// type and which schema class to build.
			return deserializeCore(
				jsonMap						: jsonObj,
				type						: type,
				description					: description,
				isOptional					: isOptional,
				defaultRawValue				: defaultRawValue,
				items						: items,
				properties					: properties,
				patternProperties			: patternProperties,
				allowAdditionalProperties	: allowAdditionalProperties,
				minimum						: minimum,
				maximum						: maximum,
				minProperties				: minProperties,
				maxProperties				: maxProperties,
				minItems					: minItems,
				maxItems					: maxItems
			) ;
		}

		/// <summary>
		/// JSONが正しい形式で定義されていない場合に呼び出します。
		/// </summary>
		/// <param name="mes">エラーメッセージ。</param>
		protected static void jsonParseError(string mes) {
			// Marks problems in data being cast or parsed, as opposed to schema definitions. Both
			// throw FormatException and differ only in the message prefix.
			throw new System.FormatException( "[JSONパースエラー]\n" + mes ) ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected virtual void serializeCore(Dictionary<string, object> ret) {
		}

		/// <summary>
		/// シリアライズ化されたスキーマ情報から元の情報に戻します。
		/// </summary>
		/// <param name="jsonMap">JSONオブジェクト。</param>
		/// <param name="type">データ型。</param>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">ノードのデフォルト値。</param>
		/// <param name="items">ノードの子要素定義。（array型のみ）</param>
		/// <param name="properties">ノードの子プロパティ定義。（object型のみ）</param>
		/// <param name="patternProperties">ノードの子プロパティ定義。（object型のみ）</param>
		/// <param name="allowAdditionalProperties">スキーマで定義していないキーをノードに持てるかどうか。（object型のみ）</param>
		/// <param name="minimum">数値型で設定可能な最小値。（previous include boundary）</param>
		/// <param name="maximum">数値型で設定可能な最大値。（follow include boundary）</param>
		/// <param name="minProperties">ノードが保持可能なプロパティの最小要素数。（object型のみ）</param>
		/// <param name="maxProperties">ノードが保持可能なプロパティの最大要素数。（object型のみ）</param>
		/// <param name="minItems">ノードが保持可能な子要素の最小要素数。（array型のみ）</param>
		/// <param name="maxItems">ノードが保持可能な子要素の最大要素数。（array型のみ）</param>
		/// <returns>デシリアライズされたスキーマ情報。</returns>
		private static SchemaBase deserializeCore(IDictionary<string, object> jsonMap,
												  string type,
												  string description									= null,
												  bool isOptional										= false,
												  object defaultRawValue								= null,
												  IDictionary<string, object> items						= null,
												  IEnumerable<KeyValuePair<string, SchemaBase>> properties					= null,
												  IEnumerable<KeyValuePair<Regex, SchemaBase>> patternProperties			= null,
												  bool? allowAdditionalProperties					= null,
												  object minimum										= null,
												  object maximum										= null,
												  long? minProperties									= null,
												  long? maxProperties									= null,
												  long? minItems											= null,
												  long? maxItems											= null) {

			// Each type-specific key is checked against the declared type, and the first mismatch
			// throws. A type of "string" with a minimum key fails here. A missing type with any
			// specific key also fails here, before the unsupported-type error at the end.
			if( type != "array" && items != null ) {
				schemaParseError( "array型以外でitemsキーが指定されました" ) ;
			}
			if( type != "object" && properties != null ) {
				schemaParseError( "object型以外でpropertiesキーが指定されました" ) ;
			}
			if( type != "object" && patternProperties != null ) {
				schemaParseError( "object型以外でpatternPropertiesキーが指定されました" ) ;
			}
			if( type != "object" && allowAdditionalProperties.HasValue ) {
				schemaParseError( "object型以外でadditionalPropertiesキーが指定されました" ) ;
			}
			if( type != "number" && type != "integer" && minimum != null ) {
				schemaParseError( "数値型以外でminimumキーが指定されました" ) ;
			}
			if( type != "number" && type != "integer" && maximum != null ) {
				schemaParseError( "数値型以外でmaximumキーが指定されました" ) ;
			}
			if( type != "object" && minProperties.HasValue ) {
				schemaParseError( "object型以外でminPropertiesキーが指定されました" ) ;
			}
			if( type != "object" && maxProperties.HasValue ) {
				schemaParseError( "object型以外でmaxPropertiesキーが指定されました" ) ;
			}
			if( type != "array" && minItems.HasValue ) {
				schemaParseError( "array型以外でminItemsキーが指定されました" ) ;
			}
			if( type != "array" && maxItems.HasValue ) {
				schemaParseError( "array型以外でmaxItemsキーが指定されました" ) ;
			}
			// Cases use each class's NAME constant, the same strings serialize writes, which keeps
			// round trips consistent.
			if( type != null ) {
				switch( type ) {
					case NumberSchema.NAME :
						// A missing default becomes 0.0, and bounds are converted only when
						// present. The constructor then clamps the default, so minimum 5 with no
						// default yields a default of 5.
						return new NumberSchema(
							description	: description,
							isOptional	: isOptional,
							defaultRawValue	: PMath.NumericalConvert.ToDouble( defaultRawValue ?? 0d ),
							minimum			: ( minimum == null ) ? ( default(double?) ) : ( PMath.NumericalConvert.ToDouble( minimum ) ),
							maximum			: ( maximum == null ) ? ( default(double?) ) : ( PMath.NumericalConvert.ToDouble( maximum ) )
						) ;
					case IntegerSchema.NAME :
						// Same as the number case but with long values. A missing default is 0L,
						// which is clamped into [minimum, maximum] the same way.
						return new IntegerSchema(
							description	: description,
							isOptional	: isOptional,
							defaultRawValue	: PMath.NumericalConvert.ToInt64( defaultRawValue ?? 0L ),
							minimum			: ( minimum == null ) ? ( default(long?) ) : ( PMath.NumericalConvert.ToInt64( minimum ) ),
							maximum			: ( maximum == null ) ? ( default(long?) ) : ( PMath.NumericalConvert.ToInt64( maximum ) )
						) ;
					case BooleanSchema.NAME :
						// A boolean default must be a boxed bool. Unlike the optional key, a
						// numeric default such as 1 fails this unboxing cast.
						return new BooleanSchema(
							description	: description,
							isOptional	: isOptional,
							defaultRawValue	: (bool)( defaultRawValue ?? false )
						) ;
					case StringSchema.NAME :
						// Passing the named argument means a missing default arrives as null, not
						// as the constructor's "" default. A non-string default fails the cast.
						return new StringSchema(
							description	: description,
							isOptional	: isOptional,
							defaultRawValue	: (string)defaultRawValue
						) ;
					case NullSchema.NAME :
						return new NullSchema(
							description	: description,
							isOptional	: isOptional
						) ;
					case ObjectSchema.NAME :
						// A missing additionalProperties means false. Child schemas are built when
						// the constructor enumerates properties and patternProperties.
						return new ObjectSchema(
							properties					: properties,
							patternProperties			: patternProperties,
							description					: description,
							isOptional					: isOptional,
							allowAdditionalProperties	: allowAdditionalProperties.HasValue ? allowAdditionalProperties.Value : false,
							minProperties				: minProperties,
							maxProperties				: maxProperties
						) ;
					case ArraySchema.NAME :
						return new ArraySchema(
							item		: ( items != null ) ? ( deserialize( items ) ) : ( (SchemaBase)null ),
							description	: description,
							isOptional	: isOptional,
							minItems	: minItems,
							maxItems	: maxItems
						) ;
					case AnySchema.NAME :
						return new AnySchema(
							description	: description,
							isOptional	: isOptional,
							defaultRawValue	: defaultRawValue
						) ;
				}
			}
			// Reached when type is null or not one of the eight names. schemaParseError always
			// throws, so the following return only satisfies the compiler.
			schemaParseError( "未対応の型が指定されました : " + type ) ;
			return null ;
		}
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// シンプルタイプのスキーマ基本クラス。
	/// </summary>
	public abstract class SchemaSimple<T, G> : SchemaBase where T : ValueBase
	{
		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public abstract T parse(object target) ;

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public abstract G cast(object target) ;

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override ValueBase parseAsBase(object target) {
			// Bridges the typed parse to the untyped API that ObjectSchema and ArraySchema call on
			// child schemas whose concrete type they do not know.
			return (ValueBase)parse( target ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override object castAsObj(object target) {
			// Boxes the typed cast result so parent schemas can build plain dictionaries and lists
			// of children.
			return cast( target ) ;
		}

		//-----------------------------------------------------------------------
		// Constructor and Property

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		public SchemaSimple(string description,
							bool isOptional,
							G defaultRawValue)
			: base( description, isOptional, defaultRawValue ) {
			// The typed copy mirrors the boxed one held by the base. Numerical subclasses pass an
			// already clamped value, so both copies agree.
			DefaultRawValue = defaultRawValue ;
		}

		/// <summary>
		/// デフォルト値を取得するプロパティです。
		/// </summary>
		public T DefaultValue { get { return (T)this.DefaultRawValueAsBase ; } }

		/// <summary>
		/// デフォルト値を取得するプロパティです。
		/// </summary>
		public G DefaultRawValue { get; protected set; }
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// 数値型スキーマ基本クラス。
	/// </summary>
	public abstract class SchemaNumericalStruct<T, G> : SchemaSimple<T, G>
		where T : ValueBase
		where G : struct
	{
		//-----------------------------------------------------------------------
		// Constructor and Property

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		/// <param name="minimum">数値型で設定可能な最小値。（previous include boundary）</param>
		/// <param name="maximum">数値型で設定可能な最大値。（follow include boundary）</param>
		public SchemaNumericalStruct(string description,
									 bool isOptional,
									 G defaultRawValue,
									 G? minimum,
									 G? maximum)
			: base( description, isOptional, clampDefault( defaultRawValue, minimum, maximum ) ) {
			// Bounds are inclusive and may be equal, giving a single allowed value. Maximum below
			// minimum is rejected.
			Minimum = minimum ;
			Maximum = maximum ;
			if( Minimum.HasValue && Maximum.HasValue ) {
				// The code reads a negative CompareTo result as the first argument being the
				// smaller one, so this fires when Maximum is smaller than Minimum.
				if( 0 > opr_g.CompareTo( Maximum.Value, Minimum.Value ) ) {
					schemaParseError( "範囲の定義が不正です : min=" + Minimum.Value + ", max=" + Maximum.Value ) ;
				}
			}
			// These checks repeat clampDefault on the typed property. The value passed to the base
			// was already clamped, so the typed and boxed defaults stay the same.
			if( Minimum.HasValue ) {
				if( 0 > opr_g.CompareTo( DefaultRawValue, Minimum.Value ) ) {
					DefaultRawValue = Minimum.Value ;
				}
			}
			if( Maximum.HasValue ) {
				if( 0 < opr_g.CompareTo( DefaultRawValue, Maximum.Value ) ) {
					DefaultRawValue = Maximum.Value ;
				}
			}
		}

		/// <summary>
		/// 数値演算子。
		/// </summary>
		protected static PMath.NumericalOperators<G> opr_g = PMath.NumericalOperators<G>.Instance ;

		/// <summary>
		/// Runs before the base constructor stores the boxed default. With minimum 5 and maximum
		/// 10, a default of 0 becomes 5 and a default of 20 becomes 10. If minimum exceeds maximum
		/// the result is maximum, and the constructor then throws.
		/// </summary>
		private static G clampDefault(G value, G? minimum, G? maximum) {
			if( minimum.HasValue && 0 > opr_g.CompareTo( value, minimum.Value ) ) { value = minimum.Value ; }
			if( maximum.HasValue && 0 < opr_g.CompareTo( value, maximum.Value ) ) { value = maximum.Value ; }
			return value ;
		}

		/// <summary>
		/// 数値型で設定可能な最小値を取得します。
		/// </summary>
		public G? Minimum { get; private set; }

		/// <summary>
		/// 数値型で設定可能な最大値を取得します。
		/// </summary>
		public G? Maximum { get; private set; }

		//-----------------------------------------------------------------------
		// Method

		/// <summary>
		/// 数値が最大最小範囲内に収まっているかどうかをチェックします。
		/// </summary>
		/// <param name="src">チェック対象数値。</param>
		/// <returns>チェック結果。</returns>
		protected bool checkRange(G src) {
			// Inclusive range test used by validate. With minimum 1 and maximum 10, the value 10
			// passes and 10.5 fails, and an absent bound places no limit.
			if( Minimum.HasValue ) {
				if( opr_g.CompareTo( src, Minimum.Value ) < 0 ) {
					return false ;
				}
			}
			if( Maximum.HasValue ) {
				if( opr_g.CompareTo( src, Maximum.Value ) > 0 ) {
					return false ;
				}
			}
			return true ;
		}

		/// <summary>
		/// 数値が最大最小範囲内に収まっているかどうかをチェック、
		/// または自動修正してキャストします。
		/// </summary>
		/// <param name="src">チェック対象数値。</param>
		/// <returns>チェック結果。</returns>
		protected G checkCastRange(G src) {
			// jsonParseError always throws, so an out-of-range value raises FormatException and
			// the return of the bound is never reached. With minimum 1, a value of 0 throws.
			if( Minimum.HasValue ) {
				if( opr_g.CompareTo( src, Minimum.Value ) < 0 ) {
					jsonParseError( "最小値を超えています : min=" + Minimum.Value + ", value=" + src ) ;
					return Minimum.Value ;
				}
			}
			if( Maximum.HasValue ) {
				if( opr_g.CompareTo( src, Maximum.Value ) > 0 ) {
					jsonParseError( "最大値を超えています : max=" + Maximum.Value + ", value=" + src ) ;
					return Maximum.Value ;
				}
			}
			return src ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// Boxing a nullable that has a value boxes the underlying double or long, so the
			// dictionary holds a plain number, not a nullable.
			if( Minimum.HasValue ) {
				ret.Add( "minimum", Minimum ) ;
			}
			if( Maximum.HasValue ) {
				ret.Add( "maximum", Maximum ) ;
			}
			// The default is written only when it is not zero, because deserializeCore falls back
			// to zero when the key is absent. A default of 0 with minimum 5 is already clamped to
			// 5 and is written.
			if( 0 != opr_g.CompareTo( DefaultRawValue, default(G) ) ) {
				ret.Add( "default", DefaultRawValue ) ;
			}
		}
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// 浮動小数点数型スキーマ基本クラス。
	/// </summary>
	public sealed class NumberSchema : SchemaNumericalStruct<NumberValue, Double>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME							= "number" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		/// <param name="minimum">数値型で設定可能な最小値。（previous include boundary）</param>
		/// <param name="maximum">数値型で設定可能な最大値。（follow include boundary）</param>
		public NumberSchema(string description		= null,
							bool isOptional			= false,
							double defaultRawValue	= 0,
							double? minimum			= null,
							double? maximum			= null) 
			: base( description, isOptional, defaultRawValue, minimum, maximum ) {
		}

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。False は値が不正であることを示します。</returns>
		public override ValidateErrorInfo validate(object target) {
			// Accepts double, float and the signed integer types up to long. Other types, such as
			// decimal, unsigned integers or numeric strings, fail as "Invalid type".
			if( !( ( target is double ) ||
				   ( target is float ) ||
				   ( target is long ) ||
				   ( target is int ) ||
				   ( target is short ) ||
				   ( target is sbyte ) ) ) {
				return simpleVldRet( target, "Invalid type" ) ;
			}
			// The value is converted to double through PMath.NumericalConvert and then checked
			// against the inclusive bounds.
			if( !checkRange( PMath.NumericalConvert.ToDouble( target ) ) ) {
				return simpleVldRet( target, "Target value is out of range" ) ;
			}
			return null ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override NumberValue parse(object target) {
			// Any failure comes from cast, which throws FormatException for wrong types or
			// out-of-range numbers.
			return new NumberValue( this, cast( target ) ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override double cast(object target) {
			// A double and the narrower numeric types all pass through checkCastRange.
			if( target is double ) {
				return checkCastRange( (double)target ) ;
			} else if( ( target is float ) ||
					   ( target is long ) ||
					   ( target is int ) ||
					   ( target is short ) ||
					   ( target is sbyte ) )
			{
				return checkCastRange( PMath.NumericalConvert.ToDouble( target ) ) ;
			}
			// Any other type, including null, throws here. The return only satisfies the compiler.
			jsonParseError( "キャストに失敗 : " + target + " → double" ) ;
			return DefaultRawValue ;
		}
	}

	/// <summary>
	/// 整数型スキーマ基本クラス。
	/// </summary>
	public sealed class IntegerSchema : SchemaNumericalStruct<IntegerValue, Int64>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME			= "integer" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		/// <param name="minimum">数値型で設定可能な最小値。（previous include boundary）</param>
		/// <param name="maximum">数値型で設定可能な最大値。（follow include boundary）</param>
		public IntegerSchema(string description		= null,
							 bool isOptional		= false,
							 long defaultRawValue	= 0,
							 long? minimum			= null,
							 long? maximum			= null) 
			: base( description, isOptional, defaultRawValue, minimum, maximum ) {
		}

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。False は値が不正であることを示します。</returns>
		public override ValidateErrorInfo validate(object target) {
			// Only the signed integer types pass. A double such as 1.0 is "Invalid type" even when
			// its value is whole.
			if( !( ( target is long ) ||
				   ( target is int ) ||
				   ( target is short ) ||
				   ( target is sbyte ) ) ) {
				return simpleVldRet( target, "Invalid type" ) ;
			}
			// Widened to long before the inclusive range check, so an int 7 against maximum 5
			// fails as out of range.
			if( !checkRange( PMath.NumericalConvert.ToInt64( target ) ) ) {
				return simpleVldRet( target, "Target value is out of range" ) ;
			}
			return null ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override IntegerValue parse(object target) {
			// Any failure comes from cast, which throws FormatException for wrong types or
			// out-of-range numbers.
			return new IntegerValue( this, cast( target ) ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override Int64 cast(object target) {
			// long, int, short and sbyte all pass through checkCastRange.
			if( target is long ) {
				return checkCastRange( (long)target ) ;
			} else if( ( target is int ) ||
					   ( target is short ) ||
					   ( target is sbyte ) ) {
				return checkCastRange( PMath.NumericalConvert.ToInt64( target ) ) ;
			}
			// Doubles, strings and null all throw here. The return only satisfies the compiler.
			jsonParseError( "キャストに失敗 : " + target + " → Int64" ) ;
			return DefaultRawValue ;
		}
	}

	/// <summary>
	/// ブール型スキーマ基本クラス。
	/// </summary>
	public sealed class BooleanSchema : SchemaSimple<BooleanValue, Boolean>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME			= "boolean" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		public BooleanSchema(string description		= null,
							 bool isOptional		= false,
							 bool defaultRawValue	= false)
			: base( description, isOptional, defaultRawValue ) {
		}

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate(object target) {
			// Integer values pass regardless of their value, so 5 is valid here even though cast
			// turns it into false.
			return
				( target is bool ) ? ( null ) :
				( target is long ) ? ( null ) :
				( target is int ) ? ( null ) :
				( target is short ) ? ( null ) :
				( target is sbyte ) ? ( null ) :
				simpleVldRet( target, "Invalid type" ) ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override BooleanValue parse(object target) {
			return new BooleanValue( this, cast( target ) ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override bool cast(object target) {
			// Integers map to true only when exactly 1. For example, 1 gives true while 0, 2 and
			// -1 give false.
			if( target is bool ) {
				return (bool)target ;
			} else if( target is long ) {
				return ( (long)target == 1 ) ;
			} else if( target is int ) {
				return ( (int)target == 1 ) ;
			} else if( target is short ) {
				return ( (short)target == 1 ) ;
			} else if( target is sbyte ) {
				return ( (sbyte)target == 1 ) ;
			}
			// Any non-bool, non-integer value, including null, throws here. The return only
			// satisfies the compiler.
			jsonParseError( "キャストに失敗 : " + target + " → bool" ) ;
			return false ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// Only a true default is written, since deserializeCore treats a missing default as
			// false.
			if( DefaultRawValue ) {
				ret.Add( "default", DefaultRawValue ) ;
			}
		}
	}

	/// <summary>
	/// 文字列型スキーマ。
	/// </summary>
	public sealed class StringSchema : SchemaSimple<StringValue, String>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME			= "string" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		public StringSchema(string description		= null,
							bool isOptional			= false,
							string defaultRawValue	= "")
			: base( description, isOptional, defaultRawValue ) {
		}
		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate(object target) {
			// null counts as a valid string value, so a present key holding null passes.
			if( target == null || target is string ) {
				return null ;
			}
			return simpleVldRet( target, "Invalid type" ) ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override StringValue parse(object target) {
			return new StringValue( this, cast( target ) ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override string cast(object target) {
			// A null target gives null. A non-string target throws InvalidCastException from this
			// cast, not the FormatException used by the other schemas.
			return (string)target ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// Both null and "" are left out, so deserializing the output gives a null default in
			// either case.
			if( DefaultRawValue != null && DefaultRawValue != string.Empty ) {
				ret.Add( "default", DefaultRawValue ) ;
			}
		}
	}

	/// <summary>
	/// nullを定義可能にするスキーマ情報クラス。
	/// </summary>
	public sealed class NullSchema : SchemaSimple<NullValue, Object>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME = "null" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		public NullSchema(string description = null,
						  bool isOptional = false)
			: base( description, isOptional, null ) {
		}
		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate(object target) {
			// Only null passes; any other value is "Invalid type".
			if( target == null ) {
				return null ;
			}
			return simpleVldRet( target, "Invalid type" ) ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override NullValue parse(object target) {
			// parse does not look at target, so it builds a NullValue for any input. Only validate
			// and cast reject non-null values.
			return new NullValue( this ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override object cast(object target) {
			// Non-null values throw through jsonParseError. The final return only satisfies the
			// compiler.
			if( target == null ) {
				return null ;
			}
			jsonParseError( "キャストに失敗 : " + target + " → null" ) ;
			return null ;
		}
	}

	/// <summary>
	/// 連想配列型スキーマ基本クラス。
	/// </summary>
	public sealed class ObjectSchema : SchemaSimple<ObjectValue, Dictionary<string, object>>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME = "object" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="properties">プロパティ定義情報バインダ。</param>
		/// <param name="patternProperties">プロパティ定義情報バインダ。</param>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="allowAdditionalProperties">スキーマで定義していないキーをノードに持てるかどうか。</param>
		/// <param name="minProperties">ノードが保持可能なプロパティの最小要素数。</param>
		/// <param name="maxProperties">ノードが保持可能なプロパティの最大要素数。</param>
		public ObjectSchema(IEnumerable<KeyValuePair<string, SchemaBase>>	properties						= null,
							IEnumerable<KeyValuePair<Regex, SchemaBase>>	patternProperties				= null,
							string											description						= null,
							bool											isOptional						= false,
							bool											allowAdditionalProperties		= false,
							long?											minProperties					= null,
							long?											maxProperties					= null) 
			: base( description, isOptional, null ) {
			// Enumerating properties runs any deferred child deserialization. A repeated key makes
			// Dictionary.Add throw ArgumentException.
			if( properties != null ) {
				foreach( var i in properties ) {
					map_.Add( i.Key, i.Value ) ;
				}
			}
			// Regex keys compare by reference, so two entries with the same pattern text become
			// two separate entries.
			if( patternProperties != null ) {
				foreach( var i in patternProperties ) {
					patternMap_.Add( i.Key, i.Value ) ;
				}
			}
			// With neither properties nor patterns, a catch-all "^" pattern mapped to an optional
			// AnySchema accepts any key with any value. An empty but non-null properties sequence
			// does not add it.
			if( properties == null && patternProperties == null ) {
				patternMap_.Add( new Regex( "^" ), new AnySchema(isOptional:true) ) ;
			}
			AllowAdditionalProperties = allowAdditionalProperties ;

			// minCount counts the required declared properties and maxCount counts all of them.
			// Required a and b plus optional c give minCount 2 and maxCount 3.
			int minCount = properties != null ? properties.Count( i => !i.Value.IsOptional ) : 0 ;
			int maxCount = properties != null ? properties != null ? properties.Count() : 0 : 0 ;

			MaxProperties = maxProperties ;
			// An explicit minProperties wins; otherwise the minimum is the number of required
			// declared properties.
			MinProperties = minProperties.HasValue ? minProperties.Value : minCount ;
			// Checks that maxProperties is not below minProperties and that neither is below the
			// required count. Two required properties with minProperties 1 throw.
			if( MaxProperties.HasValue && MaxProperties.Value < MinProperties ) {
				schemaParseError( "範囲の定義が不正です : minProperties=" + MinProperties + ", maxProperties=" + MaxProperties.Value ) ;
			}
			if( MinProperties < minCount ) {
				schemaParseError( "範囲の定義が不正です : minItems=" + MinProperties ) ;
			}
			if( MaxProperties.HasValue && MaxProperties.Value < minCount ) {
				schemaParseError( "範囲の定義が不正です : maxItems=" + MaxProperties.Value ) ;
			}

			// This applies only to a closed object: no additional keys allowed and no patterns.
			// Here both counts must lie within [minCount, maxCount] and an unset maximum becomes
			// maxCount. Required a plus optional b gives MinProperties 1 and MaxProperties 2.
			if( !AllowAdditionalProperties && patternMap_.Count() == 0 ) {
				if( MinProperties < minCount || maxCount < MinProperties ) {
					schemaParseError( "範囲の定義が不正です : minItems=" + MinProperties + ", properties.Count=" + minCount + "～" + maxCount ) ;
				}
				if( MaxProperties.HasValue ) {
					if( MaxProperties.Value < minCount || maxCount < MaxProperties.Value ) {
						schemaParseError( "範囲の定義が不正です : maxItems=" + MaxProperties.Value + ", properties.Count=" + minCount + "～" + maxCount ) ;
					}
				}
				MinProperties = Math.Max( minCount, Math.Min( MinProperties, maxCount ) ) ;
				MaxProperties = MaxProperties.HasValue ? Math.Max( minCount, Math.Min( MaxProperties.Value, maxCount ) ) : maxCount ;
			}
		}
	
		/// <summary>
		/// Schemas for exact key names; exact names are checked before any pattern.
		/// </summary>
		private Dictionary<string, SchemaBase>		map_										= new Dictionary<string, SchemaBase>() ;

		/// <summary>
		/// キーとスキーマ情報のKeyValuePairを取得するプロパティです。
		/// </summary>
		public IEnumerable<KeyValuePair<string, SchemaBase>> Properties { get { return map_ ; } }

		/// <summary>
		/// Schemas for keys matched by pattern. Lookups use the first matching Regex in enumeration
		/// order, except the indexer, which needs exactly one match.
		/// </summary>
		private Dictionary<Regex, SchemaBase>		patternMap_                                 = new Dictionary<Regex, SchemaBase>() ;

		/// <summary>
		/// キーとスキーマ情報のKeyValuePairを取得するプロパティです。
		/// </summary>
		public IEnumerable<KeyValuePair<Regex, SchemaBase>> PatternProperties { get { return patternMap_; } }

		/// <summary>
		/// スキーマで定義していないキーをノードに持てるかどうかを示す値を取得するプロパティです。
		/// </summary>
		public bool AllowAdditionalProperties { get; private set; }

		/// <summary>
		/// ノードが保持可能なプロパティの最小要素数を取得します。
		/// </summary>
		public long MinProperties { get; private set; }

		/// <summary>
		/// ノードが保持可能なプロパティの最大要素数を取得します。
		/// </summary>
		public long? MaxProperties { get; private set; }

		/// <summary>
		/// 指定したキーのスキーマ情報を取得するプロパティです。
		/// </summary>
		/// <param name="key">プロパティキー。</param>
		/// <returns>スキーマ情報。</returns>
		public SchemaBase this[string key] {
			// An exact key wins. Otherwise Single needs exactly one matching pattern and throws
			// InvalidOperationException when none or several match, for example with both "^a" and
			// "^ab" and the key "abc".
			get { return patternMap_ != null ? ( map_.ContainsKey( key ) ? map_[key] : patternMap_.Single( i => i.Key.Match( key ).Success ).Value ) : map_[key] ; }
		}
	
		//-----------------------------------------------------------------------
		// Method

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate(object target) {
			// A null object counts as valid, unlike ArraySchema, which rejects null as "Invalid
			// type".
			if( target == null ) {
				return null ;
			}
			// Only a Dictionary<string, object> or a subclass of it passes; other IDictionary
			// implementations are "Invalid type".
			if( !( target is Dictionary<string, object> ) ) {
				return simpleVldRet( target, "Invalid type" ) ;
			}
			var tgt = (Dictionary<string, object>)target ;

			// 多すぎず少なすぎない
			if( !AllowAdditionalProperties || patternMap_ != null ) {

				// patternMap_ is set when declared and never reassigned, so the enclosing block
				// runs for every instance. Each pattern's match counter starts at zero.
				Dictionary<Regex, int> patternPropsCheckCountMap = null ;
				if( patternMap_ != null ) {
					patternPropsCheckCountMap = new Dictionary<Regex, int>() ;
					foreach( var i in patternMap_ ) {
						patternPropsCheckCountMap.Add( i.Key, 0 ) ;
					}
				}

				// A key not declared by name is handed to the first matching pattern, which
				// validates its value. With no match, the key is rejected unless additional
				// properties are allowed, in which case its value goes unchecked.
				foreach( var i in tgt ) {
					if( !map_.ContainsKey( i.Key ) ) {

						Regex matchedPatternPropsKey = null ;
						if( patternMap_ != null ) {
							matchedPatternPropsKey = patternMap_.Keys.FirstOrDefault( j => j.Match( i.Key ).Success ) ;
							if( matchedPatternPropsKey != null ) {
								var err = patternMap_[matchedPatternPropsKey].validate( i.Value ) ;
								if( err != null ) {
									// A null message makes this level's text only the
									// target-to-schema description, with the child's error chained
									// below it.
									return simpleVldRet( target, null, err ) ;
								}
								++patternPropsCheckCountMap[matchedPatternPropsKey] ;
								continue ;
							}
						}

						if( !AllowAdditionalProperties ) {
							return simpleVldRet( target, "Invalid additional property : " + i.Key ) ;
						}
					}
				}

				// Each required pattern must match at least one key. With additional keys allowed,
				// a required pattern "^x" and the target {a:1} give "Property is not found : ^x".
				// The catch-all is optional, so an empty object passes.
				if( patternMap_ != null ) {
					foreach( var i in patternMap_ ) {
						if( i.Value.IsOptional ) { continue ; }
						if( patternPropsCheckCountMap[i.Key] == 0 ) {
							return simpleVldRet( target, "Property is not found : " + i.Key ) ;
						}
					}
				}
			}

			// Missing required names fail. Optional names are validated when present, even if
			// their value is null.
			foreach( var i in map_ ) {
				if( !tgt.ContainsKey( i.Key ) ) {
					if( i.Value.IsOptional ) { continue ; }
					return simpleVldRet( target, "Property is not found : " + i.Key ) ;
				}
				var err = i.Value.validate( tgt[i.Key] ) ;
				if( err != null ) {
					return simpleVldRet( target, null, err ) ;
				}
			}

			// The count covers every key in the target, including pattern-matched and additional
			// ones.
			if( tgt.Count < MinProperties ) {
				return simpleVldRet( target, "Properties count is out of range" ) ;
			}
			if( MaxProperties.HasValue ) {
				if( MaxProperties.Value < tgt.Count ) {
					return simpleVldRet( target, "Properties count is out of range" ) ;
				}
			}

			return null ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override ObjectValue parse(object target) {
			// A null object parses to null, not to an ObjectValue. Keys that are only additional
			// get a new optional AnySchema as their schema.
			if( target == null ) {
				return null ;
			}
			var value = parseOrCastCore<ValueBase>(
				target			: target,
				coreFunc		: ( type, obj ) => type.parseAsBase( obj ),
				coreFuncForTypeAny : obj => new AnySchema( isOptional : true ).parseAsBase( obj )
			) ;
			return new ObjectValue( this, value ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override Dictionary<string, object> cast(object target) {
			if( target == null ) {
				return null ;
			}
			// Additional values are copied through unchanged, while declared and pattern-matched
			// values go through their child's cast.
			var value = parseOrCastCore<object>(
				target			: target,
				coreFunc		: ( type, obj ) => type.castAsObj( obj ),
				coreFuncForTypeAny : obj => obj
			) ;
			return value ;
		}

		/// <summary>
		/// 読み込みまたは値のキャストを行う詳細処理。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <param name="coreFunc">実処理関数。</param>
		/// <param name="coreFuncForTypeAny">実処理関数（any型）。</param>
		/// <returns>読み込んだ値。または読み込み結果の値。</returns>
		private Dictionary<string, T> parseOrCastCore<T>(object							target,
														 Func<SchemaBase, object, T>	coreFunc,
														 Func<object, T>				coreFuncForTypeAny) {
			// This does not call validate. Wrong types surface as exceptions from this cast or
			// from each child's cast or parse, not as ValidateErrorInfo.
			var src = (Dictionary<string, object>)target ;
			var ret = new Dictionary<string, T>() ;

			foreach( var i in map_ ) {
				// Optional names that are absent are skipped. An absent required name makes
				// src[i.Key] throw KeyNotFoundException.
				if( i.Value.IsOptional && !src.ContainsKey( i.Key ) ) { continue ; }
				ret.Add( i.Key, coreFunc( i.Value, src[i.Key] ) ) ;
			}
			// patternMap_ is never null, so every key not declared by name is examined here.
			if( AllowAdditionalProperties || patternMap_ != null ) {
				foreach( var i in src ) {
					if( map_.ContainsKey( i.Key ) ) { continue ; }

					if( patternMap_ != null ) {
						// The first matching pattern handles the key, the same rule validate uses.
						var matchedPatternPropsKey = patternMap_.Keys.FirstOrDefault( j => j.Match( i.Key ).Success ) ;
						if( matchedPatternPropsKey != null ) {
							ret.Add( i.Key, coreFunc( patternMap_[matchedPatternPropsKey], i.Value ) ) ;
							continue ;
						}
					}

					// A key with no declared name and no matching pattern throws when additional
					// properties are not allowed. The return only satisfies the compiler.
					if( !AllowAdditionalProperties ) {
						jsonParseError( "スキーマに準じていません : ( 不正な追加プロパティ : " + i.Key + " )" ) ;
						return null ;
					}
					ret.Add( i.Key, coreFuncForTypeAny( i.Value ) ) ;
				}
			}

			// Counts are checked on the built result, which leaves out absent optional names, so
			// the bounds apply to what the caller receives.
			if( ret.Count < MinProperties ) {
				jsonParseError( "最小要素数を超えています : minProperties=" + MinProperties + ", value.Count=" + ret.Count ) ;
			}
			if( MaxProperties.HasValue ) {
				if( MaxProperties.Value < ret.Count ) {
					jsonParseError( "最大要素数を超えています : maxProperties=" + MaxProperties.Value + ", value.Count=" + ret.Count ) ;
				}
			}
			return ret ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// Each child writes its own serialize output, so nested schemas recurse to any depth.
			if( map_.Count != 0 ) {
				var propAry = new Dictionary<string, object>() ;
				foreach( var i in map_ ) {
					propAry.Add( i.Key, i.Value.serialize() ) ;
				}
				ret.Add( "properties", propAry ) ;
			}
			if( patternMap_.Count != 0 ) {
				var propAry = new Dictionary<string, object>() ;
				foreach( var i in patternMap_ ) {
					// Regex.ToString returns the pattern text, so deserialize recompiles the same
					// pattern. The catch-all is written as "^".
					propAry.Add( i.Key.ToString(), i.Value.serialize() ) ;
				}
				ret.Add( "patternProperties", propAry ) ;
			}
			// minProperties and maxProperties are written only when additional properties are
			// allowed or patterns exist. Otherwise the constructor derives them again from the
			// declared properties.
			if( AllowAdditionalProperties || patternMap_.Count != 0 ) {
				if( AllowAdditionalProperties ) {
					ret.Add( "additionalProperties", AllowAdditionalProperties ) ;
				}

				// Recomputes the number of required declared properties so that a minProperties
				// deserialize would derive on its own is left out.
				int minCount = 0 ;
				foreach( var i in Properties ) {
					if( !i.Value.IsOptional ) {
						++minCount ;
					}
				}

				// With two required properties, MinProperties 2 is omitted while 3 is written.
				if( minCount < MinProperties ) {
					ret.Add( "minProperties", MinProperties ) ;
				}
				if( MaxProperties.HasValue ) {
					ret.Add( "maxProperties", MaxProperties ) ;
				}
			}
		}
	}

	/// <summary>
	/// 配列型スキーマ基本クラス。
	/// </summary>
	public sealed class ArraySchema : SchemaSimple<ArrayValue, List<object>>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME = "array" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="item">子要素定義情報のバインダ。</param>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="minItems">ノードが保持可能な子要素の最小要素数。</param>
		/// <param name="maxItems">ノードが保持可能な子要素の最大要素数。</param>
		public ArraySchema(SchemaBase item,
						   string description = null,
						   bool isOptional = false,
						   long? minItems = null,
						   long? maxItems = null) : base( description, isOptional, null ) {
				// Without an element schema, any element is accepted through an optional
				// AnySchema.
				Item = item ?? new AnySchema( isOptional : true ) ;
				// A missing minItems means 0. Then maxItems below minItems and negative counts are
				// rejected, so minItems 3 with maxItems 2 throws.
				MinItems = !minItems.HasValue ? 0 : minItems.Value ;
				MaxItems = maxItems ;
				if( MaxItems.HasValue && MaxItems.Value < MinItems ) {
					schemaParseError( "範囲の定義が不正です : minItems=" + MinItems + ", maxItems=" + MaxItems.Value ) ;
				}
				if( MinItems < 0 ) {
					schemaParseError( "範囲の定義が不正です : minItems=" + MinItems ) ;
				}
				if( MaxItems.HasValue && MaxItems.Value < 0 ) {
					schemaParseError( "範囲の定義が不正です : maxItems=" + MaxItems.Value ) ;
				}
		}

		/// <summary>
		/// 子要素定義を取得するプロパティです。
		/// </summary>
		public SchemaBase Item { get; private set; }

		/// <summary>
		/// ノードが保持可能な子要素の最小要素数を取得するプロパティです。
		/// </summary>
		public long MinItems { get; private set; }

		/// <summary>
		/// ノードが保持可能な子要素の最大要素数を取得するプロパティです。
		/// </summary>
		public long? MaxItems { get; private set; }

		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate(object target) {
			// null is not an IList<object>, so a null array is "Invalid type", unlike
			// ObjectSchema.
			if( !( target is IList<object> ) ) {
				return simpleVldRet( target, "Invalid type" ) ;
			}
			var tgt = (IList<object>)target ;

			// Every element is checked against the single Item schema before the counts, and the
			// first failing element's error is returned wrapped.
			foreach( var i in tgt ) {
				var err = Item.validate( i ) ;
				if( err != null ) {
					return simpleVldRet( target, null, err ) ;
				}
			}

			// Bounds are inclusive: with MinItems 1 and MaxItems 3, lengths 1 to 3 pass.
			if( tgt.Count < MinItems ) {
				return simpleVldRet( target, "Properties count is out of range" ) ;
			}
			if( MaxItems.HasValue ) {
				if( MaxItems.Value < tgt.Count ) {
					return simpleVldRet( target, "Properties count is out of range" ) ;
				}
			}
			return null ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override ArrayValue parse(object target) {
			// Elements are parsed in source order, and the count bounds are checked afterwards in
			// parseOrCastCore.
			var value = parseOrCastCore<ValueBase>(
				target			: target,
				coreFunc		: ( type, obj ) => type.parseAsBase( obj )
			) ;
			return new ArrayValue( this, value ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override List<object> cast(object target) {
			// Elements go through the Item schema's cast, so a nested failure throws from that
			// child.
			return parseOrCastCore<object>(
				target			: target,
				coreFunc		: ( type, obj ) => type.castAsObj( obj )
			) ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// items is always written, even when it is the substituted optional AnySchema, so
			// deserialize rebuilds an explicit any element schema.
			ret.Add( "items", Item.serialize() ) ;
			// minItems is written only when positive, since deserialize defaults it to 0.
			if( 0 < MinItems ) {
				ret.Add( "minItems", MinItems ) ;
			}
			if( MaxItems.HasValue ) {
				ret.Add( "maxItems", MaxItems ) ;
			}
		}

		/// <summary>
		/// 読み込みまたはキャストを行う詳細処理。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <param name="coreFunc">実処理関数。</param>
		/// <returns>読み込んだ値。または読み込み結果の値。</returns>
		private List<T> parseOrCastCore<T>(object							target,
										   Func<SchemaBase, object, T>		coreFunc) {
			// Any non-list target, including null, fails this cast or the loop. Each element is
			// converted by the same Item schema.
			var src = (IList<object>)target ;
			var ret = new List<T>() ;

			foreach( var i in src ) {
				ret.Add( coreFunc( Item, i ) ) ;
			}

			// The counts are checked after every element is converted, so an element error throws
			// first.
			if( ret.Count < MinItems ) {
				jsonParseError( "最小要素数を超えています : minProperties=" + MinItems + ", value.Count=" + ret.Count ) ;
			}
			if( MaxItems.HasValue ) {
				if( MaxItems.Value < ret.Count ) {
					jsonParseError( "最大要素数を超えています : maxProperties=" + MaxItems.Value + ", value.Count=" + ret.Count ) ;
				}
			}
			return ret ;
		}
	}

	/// <summary>
	/// なんでも型スキーマ。
	/// </summary>
	public sealed class AnySchema : SchemaSimple<AnyValue, Object>
	{
		/// <summary>
		/// Must match the string serialize writes for this class, since deserializeCore switches on
		/// it.
		/// </summary>
		public const string NAME			= "any" ;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="description">ノードの説明。</param>
		/// <param name="isOptional">ノードがオプションかどうか。</param>
		/// <param name="defaultRawValue">デフォルト値。</param>
		public AnySchema(string description		= null,
						 bool isOptional		= false,
						 object defaultRawValue	= null)
			: base( description, isOptional, defaultRawValue ) {
		}
		
		/// <summary>
		/// スキーマの有効性を検証します。
		/// </summary>
		/// <param name="target">検証対象オブジェクト。</param>
		/// <returns>検証結果。</returns>
		public override ValidateErrorInfo validate( object target ) {
			// Accepts every value, null included, which is why it serves as the catch-all for keys
			// and elements.
			return null ;
		}

		/// <summary>
		/// スキーマに対して値の読み込みを行います。
		/// </summary>
		/// <param name="target">対象。</param>
		/// <returns>読み込む値。対象が null の場合は null が返ります。</returns>
		public override AnyValue parse(object target) {
			return new AnyValue( this, cast( target ) ) ;
		}

		/// <summary>
		/// 値のキャストを行います。
		/// </summary>
		/// <param name="target">キャスト対象オブジェクト。</param>
		/// <returns>キャスト結果の値。</returns>
		public override object cast(object target) {
			// Identity cast, so any value passes through unchanged.
			return target ;
		}

		/// <summary>
		/// スキーマのシリアライズ化を行います。
		/// </summary>
		/// <param name="ret">シリアライズ結果を保存するオブジェクト。</param>
		protected override void serializeCore(Dictionary<string, object> ret) {
			// Only a non-null default is written, since deserializeCore passes null when the key
			// is absent.
			if( DefaultRawValue != null ) {
				ret.Add( "default", DefaultRawValue ) ;
			}
		}
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// 値情報基本クラス。
	/// </summary>
	public abstract class ValueBase
	{
		/// <summary>
		/// 生の値から値情報クラスを生成します。
		/// </summary>
		/// <param name="value">生の値。</param>
		/// <param name="type">スキーマ情報。</param>
		/// <returns>値情報クラス。</returns>
		public static ValueBase createFromRawValue(object value, SchemaBase type) {
			// Unboxing needs the exact type, so for NumberSchema the value must be a boxed double;
			// a boxed int would throw InvalidCastException.
			if( type is NumberSchema ) {
				return new NumberValue( (NumberSchema)type, (double)value ) ;
			} else if( type is IntegerSchema ) {
				return new IntegerValue( (IntegerSchema)type, (long)value ) ;
			} else if( type is BooleanSchema ) {
				return new BooleanValue( (BooleanSchema)type, (bool)value ) ;
			} else if( type is StringSchema ) {
				return new StringValue( (StringSchema)type, (string)value ) ;
			} else if( type is NullSchema ) {
				return new NullValue( (NullSchema)type ) ;
			} else if( type is ObjectSchema ) {
				// Object and array values made from a raw value have null content; an optional
				// key or index read from them gives its default.
				return new ObjectValue( (ObjectSchema)type, null ) ;
			} else if( type is ArraySchema ) {
				return new ArrayValue( (ArraySchema)type, null ) ;
			} else if( type is AnySchema ) {
				return new AnyValue( (AnySchema)type, value ) ;
			}
			// A schema class outside the eight handled above is rejected with ArgumentException.
			throw new ArgumentException( "type" ) ;
		}

		/// <summary>
		/// スキーマ情報を取得するプロパティです。
		/// </summary>
		public abstract SchemaBase NodeTypeAsBase { get; }

		/// <summary>
		/// 値を取得するプロパティです。
		/// </summary>
		public abstract object ValueAsObject { get; }
	}

	/// <summary>
	/// シンプルタイプの値情報基本クラス。
	/// </summary>
	public abstract class ValueSimple<T, G> : ValueBase where T : SchemaBase
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public ValueSimple(T type, G value) {
			// Each value keeps a reference to the schema that produced it, which the indexers
			// below use to decide on defaults.
			NodeType = type ;
			Value = value ;
		}

		/// <summary>
		/// スキーマ情報を取得するプロパティです。
		/// </summary>
		public T NodeType { get; protected set; }

		/// <summary>
		/// 値を取得するプロパティです。
		/// </summary>
		public G Value { get; protected set; }

		/// <summary>
		/// スキーマ情報を取得するプロパティです。
		/// </summary>
		public override SchemaBase NodeTypeAsBase {
			// Lets code that holds only a ValueBase reach the schema without knowing the generic
			// parameters.
			get { return NodeType ; }
		}

		/// <summary>
		/// 値を取得するプロパティです。
		/// </summary>
		public override object ValueAsObject {
			// Boxes value types, so a NumberValue reports its double as object.
			get { return Value ; }
		}
	}

	/// <summary>
	/// 浮動小数点数型の値情報クラス。
	/// </summary>
	public sealed class NumberValue : ValueSimple<NumberSchema, Double>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public NumberValue(NumberSchema type, double value) : base( type, value ) { }
	}

	/// <summary>
	/// 整数型の値情報クラス。
	/// </summary>
	public sealed class IntegerValue : ValueSimple<IntegerSchema, Int64>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public IntegerValue(IntegerSchema type, Int64 value) : base( type, value ) { }
	}

	/// <summary>
	/// ブール型の値情報クラス。
	/// </summary>
	public sealed class BooleanValue : ValueSimple<BooleanSchema, Boolean>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public BooleanValue(BooleanSchema type, bool value) : base( type, value ) { }
	}

	/// <summary>
	/// 文字列型の値情報クラス。
	/// </summary>
	public sealed class StringValue : ValueSimple<StringSchema, String>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public StringValue(StringSchema type, string value) : base( type, value ) { }

	}

	/// <summary>
	/// null型の値情報クラス。
	/// </summary>
	public sealed class NullValue : ValueSimple<NullSchema, Object>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		public NullValue(NullSchema type) : base( type, null ) { }

	}

	/// <summary>
	/// 連想配列型の値情報クラス。
	/// </summary>
	public sealed class ObjectValue : ValueSimple<ObjectSchema, IEnumerable<KeyValuePair<string, ValueBase>>>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public ObjectValue( ObjectSchema type, Dictionary<string, ValueBase> value ) : base( type, value ) {
			// The same dictionary is kept with its concrete type so the indexer can use
			// TryGetValue, while the base exposes it as a sequence of pairs.
			dic_ = value ;
		}
	
		/// <summary>
		/// Null when the value comes from createFromRawValue. A non-null value comes from the
		/// ObjectSchema parse path.
		/// </summary>
		private Dictionary<string, ValueBase> dic_ ;

		/// <summary>
		/// 指定したキーの値情報を取得するプロパティです。
		/// </summary>
		/// <param name="key">プロパティキー。</param>
		/// <returns>値情報。</returns>
		public ValueBase this[ string key ] {
			get {
				// The key's schema comes from the ObjectSchema indexer (exact name, then the
				// single matching pattern). An optional key that is absent, or whose content is
				// null, yields a new value from that child's default; an optional integer with
				// default 3 gives 3.
				if( NodeType[ key ].IsOptional ) {
					ValueBase ret ;
					if( dic_ != null && dic_.TryGetValue( key, out ret ) ) {
						return ret ;
					} else {
						return ValueBase.createFromRawValue( NodeType[ key ].DefaultRawValueAsObject, NodeType[ key ] ) ;
					}
				} else {
					// A required key is read directly, so a key missing from the parsed content
					// throws KeyNotFoundException.
					return dic_[ key ] ;
				}
			}
		}
	}

	/// <summary>
	/// 配列型の値情報クラス。
	/// </summary>
	public sealed class ArrayValue : ValueSimple<ArraySchema, IList<ValueBase>>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public ArrayValue( ArraySchema type, IList<ValueBase> value ) : base( type, value ) {
			list_ = value ;
		}
	
		/// <summary>
		/// Null when built from a raw default, in which case only an optional array can be indexed
		/// without an exception.
		/// </summary>
		private IList<ValueBase> list_ ;

		/// <summary>
		/// 指定したインデックスの値情報を取得するプロパティです。
		/// </summary>
		/// <param name="index">配列インデックス。</param>
		/// <returns>値情報。</returns>
		public ValueBase this[ int index ] {
			get {
				// This checks the array schema's own optionality, not the element schema's. A
				// missing index or null entry yields a value made from the array's default, which
				// is an ArrayValue with null content, not an element default.
				if( NodeType.IsOptional ) {
					return ( list_ != null && 0 <= index && index < list_.Count && list_[index] != null ) ?
						( list_[index] ) :
						( ValueBase.createFromRawValue( NodeType.DefaultRawValueAsObject, NodeType ) ) ;
				} else {
					// A required array indexes the list directly, so index errors come from the
					// list itself.
					return list_[index] ;
				}
			}
		}
	}

	/// <summary>
	/// なんでも型の値情報クラス。
	/// </summary>
	public sealed class AnyValue : ValueSimple<AnySchema, Object>
	{
		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="type">スキーマ情報。</param>
		/// <param name="value">値。</param>
		public AnyValue(AnySchema type, object value) : base( type, value ) { }
	}
}
