/*
 * Converts text settings into Unity and primitive values and turns curves, gradients and colors
 * back into text, plus angle, vector and unit-liveness helpers. Most scalar parsers fall back to a
 * caller default instead of throwing; the enum-to-int helpers throw on failure instead. The
 * compound parsers split on splitCode_g and read each field through parseStringToInt,
 * parseStringToFloat or parseStringToColor. They walk the parts with one running offset, so the
 * writer methods and parsers must keep the same field order.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Text;
using System.Globalization;

public static class UnitActionUtility
{
	/// <summary>
	/// True only when the reference is non-null, isAlive is set and gameObject is non-null; the
	/// &amp;&amp; chain stops before isAlive is read on a null unit.
	/// </summary>
	public static bool isValid( this UnitBase unit )
	{
		return unit != null && unit.isAlive && unit.gameObject != null;
	}

	public static bool parseStringToBool(string param, bool def = false)
	{
		bool ret = def;

		// On failure TryParse writes false into ret, so def has to be put back; "True" and "false"
		// parse in any case, while "1" or "yes" give def.
		if( ! bool.TryParse( param, out ret ) )
		{
			ret = def;
		}

		return ret;
	}
	
	public static int parseStringToInt(string param, int def = 0)
	{
		int ret = def;
		
		// TryParse leaves 0 in ret on failure, which is why def is reassigned afterwards.
		if( ! int.TryParse( param, out ret ) )
		{
			ret = def;
		}
		
		return ret;
	}

    public static int enumStringToInt( Type typ, string vStr, string defaultValue )
    {
        object vObj;

        // When EnumHelper.tryParse fails, defaultValue is parsed with Enum.Parse instead, and an
        // invalid defaultValue makes that call throw.
        if( EnumHelper.tryParse( typ, vStr, out vObj ) )
        {
            return enumToInt( vObj );
        }

        // 空文字だったなどの理由でパースしようとしてもできなかった場合
        try
        {
            vObj = System.Enum.Parse( typ, defaultValue );
        }
        catch( Exception e )
        {
            throw e;
        }
        

        return enumToInt( vObj );
    }

    public static int enumToInt( object vObj )
    {
        try
        {
            // The boxed enum converts through its IConvertible, so an underlying value outside int
            // range throws and is rewrapped below with the type name; a null vObj gives 0.
            return Convert.ToInt32( vObj );
        }
        catch( Exception e )
        {
            throw new InvalidCastException( string.Format( "次の型を int にキャストできない. 型: {0}", vObj.GetType().Name ), e );
        }
    }

	public static int enumStringToInt(Type typ, string vStr )
	{
        object vObj;
        // Unlike the three-argument overload, there is no fallback here: any string tryParse
        // rejects becomes an ArgumentException naming the type and input.
        if( ! EnumHelper.tryParse( typ, vStr, out vObj ) )
        {
            throw new System.ArgumentException("パース失敗. type: " + typ.Name + ", str: " + vStr );
        }

        return enumToInt(vObj);
	}
	
	
	public static T parseStringToEnum<T>(string param, T def) 
	{
		T ret = def;
		
		if (!string.IsNullOrEmpty(param)) 
		{
			// Enum.IsDefined with a string matches member names exactly, so a numeric string such
			// as "1" or a name in other casing returns def.
			if(Enum.IsDefined(typeof(T), param))
			{
				ret = (T)Enum.Parse(typeof(T), param);
			}
		}
		
		return ret;
	}
	
	public static float parseStringToFloat(string param, float def = 0.0f)
	{
		float ret = def;
		
		// Invariant culture keeps '.' as the decimal point whatever the device locale is;
		// NumberStyles.Float also admits exponents such as "1e3".
		if (! float.TryParse (param, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret)) 
		{
			ret = def;
		}
		
		return ret;
	}


    /// <summary>
    /// Kept as an array because string.Split takes char[]; writers append its first element so
    /// parsers and writers use the same separator.
    /// </summary>
    private static readonly char[] splitCode_g = new char[] { ',' };

    private static char PrimarySplitCode
    {
        get{ return splitCode_g[0]; }
    }

	public static Vector3 ParseStringToVector3(string param, Vector3 def)
	{
		Vector3 ret = def;
		if (string.IsNullOrEmpty (param)) {
			return ret;
		}
		string[] vals = param.Split (splitCode_g);
		// Any count other than three parts returns def unchanged; a single bad part falls back to
		// that axis of def, so "1,x,3" with def (0,5,0) gives (1,5,3).
		if (vals != null && vals.Length == 3) {
			ret.x = parseStringToFloat(vals[0], def.x);
			ret.y = parseStringToFloat(vals[1], def.y);
			ret.z = parseStringToFloat(vals[2], def.z);
		}
		return ret;
	}

    public static Vector3 ParseStringToVector3( string param )
    {
        return ParseStringToVector3( param, Vector3.zero );
    }

    /// <summary>
    /// 文字列をカーブに展開する
    /// 展開形式: wrapModeBefore,wrapModeAfter,numKeys,time,value,inTangent,outTangent,...,time,value,inTangent,outTangent
    /// </summary>
    public static AnimationCurve parseStringToAnimationCurve( string param, AnimationCurve def )
    {
        if( string.IsNullOrEmpty( param ) )
        {
            return def;
        }

        try
        {
            AnimationCurve ret = new AnimationCurve();

            // Values are consumed in order through offs; for example "0,0,2,0,0,0,0,1,1,0,0" gives
            // default wrap modes and keys (0,0) and (1,1) with flat tangents.
            string[] vals = param.Split( splitCode_g );
            int offs = 0;

            ret.preWrapMode  = (WrapMode)parseStringToInt( vals[ offs ], 0 );
            ++offs;
            ret.postWrapMode = (WrapMode)parseStringToInt( vals[ offs ], 0 );
            ++offs;

            int numKeys = parseStringToInt( vals[ offs ], 0 );
            ++offs;

            // A negative count throws here and too few parts throw IndexOutOfRangeException in the
            // loop; the catch turns both into def.
            Keyframe[] keys = new Keyframe[numKeys];
            for( int i = 0; i < numKeys; ++i )
            {
                float time       = parseStringToFloat( vals[ offs ], 0 );
                ++offs;
                float value      = parseStringToFloat( vals[ offs ], 0 );
                ++offs;
                float inTangent  = parseStringToFloat( vals[ offs ], 0 );
                ++offs;
                float outTangent = parseStringToFloat( vals[ offs ], 0 );
                ++offs;

                keys[i] = new Keyframe( time, value, inTangent, outTangent );
            }

            ret.keys = keys;

            return ret;
        }
        catch( Exception e )
        {
            return def;
        }
    }

    public static AnimationCurve parseStringToAnimationCurve( string param )
    {
        // A fresh AnimationCurve per call, so no two callers share one default object.
        return parseStringToAnimationCurve( param, new AnimationCurve() );
    }

    /// <summary>
    /// カーブを文字列に変換する.
    /// 
    /// 展開形式: wrapModeBefore,wrapModeAfter,numKeys,time,value,inTangent,outTangent,...,time,value,inTangent,outTangent
    /// </summary>
    public static string animationCurveToString( AnimationCurve curve )
    {
        StringBuilder str = new StringBuilder();

        str.Append( (int)curve.preWrapMode ).Append( PrimarySplitCode );
        str.Append( (int)curve.postWrapMode ).Append( PrimarySplitCode );

        // The count goes before the keys so the parser knows how many groups of four to read; the
        // loop leaves a separator after the last value, which is handed to
        // StringUtil.removeOverflowSplitCode.
        str.Append( curve.keys.Length ).Append( PrimarySplitCode );
        foreach( var key in curve.keys )
        {
            str.Append( key.time.ToString( CultureInfo.InvariantCulture ) ).Append( PrimarySplitCode );
            str.Append( key.value.ToString( CultureInfo.InvariantCulture ) ).Append( PrimarySplitCode );
            str.Append( key.inTangent.ToString( CultureInfo.InvariantCulture ) ).Append( PrimarySplitCode );
            str.Append( key.outTangent.ToString( CultureInfo.InvariantCulture ) ).Append( PrimarySplitCode );
        }

        StringUtil.removeOverflowSplitCode( str, PrimarySplitCode );

        return str.ToString();
    }

    public static Color parseStringToColor( string param, Color def = default(Color) )
    {
        if( string.IsNullOrEmpty( param ) )
        {
            return def;
        }

        // The '#' is added so bare hex such as "FF0000", which colorToString and gradientToString
        // produce, parses as well as "#FF0000".
        if( param[0] != '#' )
        {
            param = "#" + param;
        }

        Color color;

        if( ! ColorUtility.TryParseHtmlString( param, out color ) )
        {
            return def;
        }

        return color;
    }

    public static string colorToString( Color color )
    {
        // Produces RRGGBBAA without '#', which parseStringToColor accepts by prefixing it.
        return ColorUtility.ToHtmlStringRGBA( color );
    }

    /// <summary>
    /// 文字列をグラデーションに展開する
    /// 展開形式: mode,colorKeysLen,alphaKeysLen,time,color,...,time,color,time,alpha,...,time,alpha
    /// </summary>
    public static Gradient parseStringToGradient( string param, Gradient def )
    {
        if( string.IsNullOrEmpty( param ) )
        {
            return def;
        }

        try
        {
            Gradient ret = new Gradient();

            // For example "0,1,1,0,FF0000,0,1" gives mode 0, one red color key at time 0 and one
            // alpha key at time 0 with alpha 1.
            string[] vals = param.Split( splitCode_g );
            int offs = 0;

            GradientMode mode = (GradientMode)parseStringToInt( vals[ offs ], 0 );
            ++offs;

            int numColorKeys = parseStringToInt( vals[ offs ], 0 );
            ++offs;
            int numAlphaKeys = parseStringToInt( vals[ offs ], 0 );
            ++offs;

            GradientColorKey[] colorKeys = new GradientColorKey[numColorKeys];
            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[numAlphaKeys];

            for( int i = 0; i < numColorKeys; ++i )
            {
                float time = parseStringToFloat( vals[ offs ], 0 );
                ++offs;
                // A color that fails to parse becomes default(Color) rather than aborting the
                // whole gradient.
                Color color = parseStringToColor( vals[ offs ] );
                ++offs;

                colorKeys[i] = new GradientColorKey( color, time );
            }
            for( int i = 0; i < numAlphaKeys; ++i )
            {
                float time  = parseStringToFloat( vals[ offs ], 0 );
                ++offs;
                float alpha = parseStringToFloat( vals[ offs ], 0 );
                ++offs;

                alphaKeys[i] = new GradientAlphaKey( alpha, time );
            }

            ret.mode = mode;
            // Mode and keys are applied only after every field has parsed, so a failure part-way
            // returns def and not a half-built gradient.
            ret.SetKeys( colorKeys, alphaKeys );

            return ret;
        }
        catch( Exception e )
        {
            return def;
        }
    }

    public static Gradient parseStringToGradient( string param )
    {
        Gradient def = new Gradient();
        return parseStringToGradient( param, def );
    }

    /// <summary>
    /// グラデーションを文字列に展開する.
    /// 展開形式: mode,colorKeysLen,alphaKeysLen,time,color,...,time,color,time,alpha,...,time,alpha
    /// </summary>
    public static string gradientToString( Gradient gradient )
    {
        StringBuilder str = new StringBuilder();

        str.Append( (int)gradient.mode );
        str.Append( PrimarySplitCode );
        str.Append( gradient.colorKeys.Length );
        str.Append( PrimarySplitCode );
        str.Append( gradient.alphaKeys.Length );
        str.Append( PrimarySplitCode );

        foreach( var colorKey in gradient.colorKeys )
        {
            str.Append( colorKey.time.ToString( CultureInfo.InvariantCulture ) );
            str.Append( PrimarySplitCode );
            // Color keys are written as RGB only; transparency travels in the separate alpha keys
            // that follow.
            str.Append( ColorUtility.ToHtmlStringRGB( colorKey.color ) );
            str.Append( PrimarySplitCode );
        }

        foreach( var alphaKey in gradient.alphaKeys )
        {
            str.Append( alphaKey.time.ToString( CultureInfo.InvariantCulture ) );
            str.Append( PrimarySplitCode );
            str.Append( alphaKey.alpha.ToString( CultureInfo.InvariantCulture ) );
            str.Append( PrimarySplitCode );
        }

        StringUtil.removeOverflowSplitCode( str, PrimarySplitCode );

        return str.ToString();
    }

    public static Vector3 clampAngles(Vector3 angles)
	{
		angles.x = clampAngle(angles.x);
		angles.y = clampAngle(angles.y);
		angles.z = clampAngle(angles.z);
		return angles;
	}

	public static Vector3 random(Vector3 v)
	{
		// Vectors of length 0.01 or less are returned unchanged; otherwise each axis is scaled
		// independently by a random factor from -1 to 1.
		if(isEnable(ref v))
		{
			v.x = v.x * UnityEngine.Random.Range(-1f, 1f);
			v.y = v.y * UnityEngine.Random.Range(-1f, 1f);
			v.z = v.z * UnityEngine.Random.Range(-1f, 1f);
		}

		return v;
	}

	
	public static float clampAngle(float angle)
	{
		// % keeps the sign of angle, so the result lies in (-360, 360) before the half-turn shift
		// below.
		if(angle <= -360 || 360 <= angle)
		{
			angle = angle % 360;
		}
		
		// Maps into [-180, 180]: 270 gives -90, 540 reduces to 180 and stays, -450 reduces to -90.
		if (angle > 180f) 
		{
			return angle - 360f;
		}
		else if (angle < -180f) 
		{
			return angle + 360f;
		}
		
		return angle;
	}

	public static bool isEnable(ref Vector3 v3)
	{
		// A squared-length threshold of 0.0001 means length 0.01, avoiding a square root.
		return (v3.sqrMagnitude > 0.0001f);
	}
	
	public static bool isEnable(ref Vector2 v2)
	{
		return (v2.sqrMagnitude > 0.0001f);
	}

	public static bool checkAlive(this UnitBase unitBase)
	{
		// Same three-part test as isValid.
		return unitBase != null && unitBase.isAlive && unitBase.gameObject != null;
	}
}
