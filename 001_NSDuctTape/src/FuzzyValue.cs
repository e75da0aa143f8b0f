/*
 * Wraps an arbitrary object in a loosely typed value that can be read as a number, bool, string or
 * date, or walked as a string-keyed dictionary, whatever its underlying shape. The indexers turn
 * every key into a string: lists take it as a parsed integer index, dictionaries take the string
 * itself, and a miss yields a wrapper around null rather than throwing. The conversions treat null
 * as zero, false or empty, and parse strings leniently, falling back to zero on failure. Writes go
 * through SetKey into the wrapped collection itself, so copies of the struct share that
 * collection, while the IDictionary mutators all throw.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public partial struct FuzzyValue
    : IConvertible,
        IDictionary< string, FuzzyValue >,
        ICollection< KeyValuePair< string, FuzzyValue > >
{
    /// <summary>
    /// Unwraps a FuzzyValue passed in as an object, so this constructor stores its inner object
    /// rather than the wrapper; any other object, null included, is stored as is.
    /// </summary>
    public FuzzyValue( object value ) {
        if( value is FuzzyValue ) {
            this.Value = ( ((FuzzyValue)value).Value );
        } else {
            this.Value = value;
        }
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return this.GetEnumerator();
    }
    public object Value;
    /// <summary>
    /// Integer and FuzzyValue keys are turned into strings and resolved by the string indexer, so
    /// this[3] and this["3"] reach the same element.
    /// </summary>
    public FuzzyValue this[ int i ] {
        get { return this[ i.ToString() ]; }
        set { this[ i.ToString() ] = value; }
    }
    public FuzzyValue this[ FuzzyValue key ] {
        get { return this[ key.ToString() ]; }
        set { this[ key.ToString() ] = value; }
    }
    public FuzzyValue this[ string key ] {
        get {
            // A null key is treated as the empty string, so the dictionary lookup below never
            // receives a null key.
            if( key == null ) { key = string.Empty; }
            if( this.Value is IList ) {
                int i;
                // A key that is not an integer, such as "a", cannot index a list and yields a null
                // wrapper. An index outside 0..Count-1 does the same, for example 5 on a
                // three-element list.
                if( !int.TryParse( key, out i ) ) {
                    return new FuzzyValue( null );
                } else {
                    var l = this.Value as IList;
                    return (i < 0 || l.Count <= i)
                        ? new FuzzyValue( null )
                        : new FuzzyValue( l[i] );
                }
            } else if( this.Value is IDictionary ) {
                var dict = this.Value as IDictionary;
                // A missing dictionary key gives a null wrapper instead of failing, and scalars
                // fall through to the same result below.
                return dict.Contains( key )
                    ? new FuzzyValue( dict[key] )
                    : new FuzzyValue( null );
            }
            return new FuzzyValue( null );
        }
        set {
            // Stores the assigned value's inner object rather than the wrapper itself.
            this.SetKey( key, value.Value );
        }
    }
    public bool IsNull() {
        return (this.Value == null);
    }
    /// <summary>
    /// Only the ten listed primitive types count, so decimal, char and numeric strings such as "12"
    /// are not numeric here.
    /// </summary>
    public bool IsNumeric() {
        return ( this.Value is short
            || this.Value is ushort
            || this.Value is int
            || this.Value is uint
            || this.Value is long
            || this.Value is ulong
            || this.Value is byte
            || this.Value is sbyte
            || this.Value is float
            || this.Value is double );
    }
    public bool IsScalar() {
        return !this.IsCollection();
    }
    /// <summary>
    /// Strings are not ICollection, so they are scalars, and so is null.
    /// </summary>
    public bool IsCollection() {
        return this.Value is ICollection;
    }
    /// <summary>
    /// Builds a JSON-like multi-line dump by recursion. Each child is rendered by its own Debug,
    /// the children are joined with commas and newlines, every line is indented four spaces, and
    /// the block is wrapped in brackets for lists or braces otherwise. For example, a list holding
    /// 1 and "a" gives "[", then "    1,", then "    \"a\"", then "]".
    /// </summary>
    public string Debug() {
        if( Value == null ) { return "null"; }
        if( IsNumeric() ) { return this.ToString(); }
        if( this.Value is string ) { return "\"" + this.Value + "\""; }
        if( !IsCollection() ) { return string.Format( "{0} (is {1})", this.Value.ToString(), this.Value.GetType() ); }
        var buf = new string[this.Count];
        int idx = 0;
        foreach( var pair in this ) {
            if( this.Value is IList ) {
                buf[ idx ] = pair.Value.Debug();
            } else {
                buf[ idx ] = string.Format( "\"{0}\": {1}", pair.Key, pair.Value.Debug() );
            }
            idx++;
        }
        string s = string.Join( ",\n", buf );
        s = "    " + s.Replace( "\n", "\n    " );
        string o, c;
        if( this.Value is IList ) {
            o = "["; c = "]"; 
        } else {
            o = "{"; c = "}"; 
        }
        return o + "\n" + s + "\n" + c;
    }
    public void SetKey( string key, object value )  {
        // Scalars, null included, cannot take keys, so this throws NotSupportedException before
        // any collection cast.
        if( IsScalar() ) { throw new NotSupportedException( "単一値にキーをセットすることはできません。" ); }
        if( this.Value is IDictionary ) {
            (this.Value as IDictionary)[ key ] = value;
        } else if( this.Value is IList ) {
            int i;
            if( !int.TryParse( key, out i ) ) { throw new NotSupportedException( "序数配列に文字列キーをセットすることはできません。" ); }
            var l = this.Value as IList;
            // Lists only grow one slot at a time. An index equal to Count appends, a lower index
            // overwrites, and anything beyond throws, such as 5 on a three-element list.
            if( i < l.Count ) {
                l[i] = value;
            } else if( i == l.Count ) {
                l.Add( value );
            } else {
                throw new NotSupportedException( "序数配列に飛び石のキーをセットすることはできません。" );
            }
        } else {
            // Reached by an ICollection that is neither a dictionary nor a list.
            throw new NotSupportedException( "内包している値の型が不明です。" );
        }
    }
    public void SetKey( int key, object value ) {
        this.SetKey( key.ToString(), value );
    }
    /// <summary>
    /// Only dictionaries lose the key; lists and scalars are left untouched without error.
    /// </summary>
    public void DeleteKey( string key ) {
        if( this.Value is IDictionary ) {
            ( this.Value as IDictionary ).Remove( key );
        }
    }
    public void DeleteKey( int key ) {
        this.DeleteKey( key.ToString() );
    }
    /// <summary>
    /// Null reads as 0, and so does an unparsable string such as "abc". Other objects go through
    /// Convert.ToInt32, which can throw for types it cannot convert. The provider argument is not
    /// used.
    /// </summary>
    public int ToInt32( IFormatProvider provider ) {
        if( Value == null ) { return 0; }
        if( Value is string ) {
            int ret;
	        return int.TryParse( Value as string, out ret ) ? ret : 0;
        } else {
	        return Convert.ToInt32( Value );
        }
    }

    /// <summary>
    /// The narrower integer conversions reuse ToInt32 and then cast, so in the default unchecked
    /// context an out-of-range result wraps rather than fails. For example, 300 becomes 44 as a
    /// byte.
    /// </summary>
    public byte ToByte( IFormatProvider provider ) {
        return (byte)this.ToInt32( provider );
    }
	
    public char ToChar( IFormatProvider provider )	{
        return (char)this.ToInt32( provider );
    }

    public short ToInt16( IFormatProvider provider )	{
        return (short)this.ToInt32( provider );
    }

    public long ToInt64( IFormatProvider provider )	{
        if( Value == null ) { return 0; }
        if( Value is string ) {
            long ret;
            return (long.TryParse( Value as string, out ret ) ? ret : 0);
        } else {
            return Convert.ToInt64( Value );
        }
    }

    public sbyte ToSByte( IFormatProvider provider ) {
        return (sbyte)this.ToInt32( provider );
    }

    public ushort ToUInt16( IFormatProvider provider ) {
        return (ushort)this.ToInt32( provider );
    }

    /// <summary>
    /// Goes through the 64-bit parse, so a string above int.MaxValue, such as "3000000000", still
    /// parses before the cast to uint.
    /// </summary>
    public uint ToUInt32( IFormatProvider provider ) {
        return (uint)this.ToInt64( provider );
    }

    public ulong ToUInt64( IFormatProvider provider ) {
        if( Value == null ) { return 0UL; }
        if( Value is string ) {
            ulong ret;
	        return ulong.TryParse( Value as string, out ret ) ? ret : 0UL;
        } else {
            return Convert.ToUInt64( Value );
        }
    }

    public double ToDouble( IFormatProvider provider ) {
        if( Value == null ) { return 0; }
        if( Value is string ) {
	        double ret;
	        // Strings parse with the invariant culture, so "1,234.5" reads as 1234.5 whatever the
	        // device locale, and exponent forms such as "1e3" are accepted.
	        return double.TryParse( Value as string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret ) ? ret : 0;
        } else {
            return Convert.ToDouble( Value );
        }
    }

    public decimal ToDecimal( IFormatProvider provider ) {
        // Decimal and single results are derived from the double result, so they share its parsing
        // rules and its precision.
        return (decimal)this.ToDouble( provider );
    }

    public float ToSingle( IFormatProvider provider ) {
        return (float)this.ToDouble( provider );
    }

    /// <summary>
    /// Follows a scripting-style truth rule: null, false, numeric zero, the empty string, "0" and
    /// empty collections are false. Any other string, even "false", counts as true.
    /// </summary>
    public bool ToBoolean( IFormatProvider provider ) {
        if( Value == null ) { return false; }
        if( Value is bool ) { return (bool)Value; }
        if( IsNumeric() ) { return Convert.ToBoolean( Value ); }
        if( Value is string ) { return !(Value.Equals( string.Empty ) || Value.Equals( "0" )); }
        if( Value is ICollection ) { return (Value as ICollection).Count > 0; }
        return Convert.ToBoolean( Value );
    }

    public override string ToString() {
        return (this.Value == null) ? string.Empty : this.Value.ToString();
    }

    public string ToString( IFormatProvider provider ) {
        return this.ToString();
    }

    public DateTime ToDateTime( IFormatProvider provider ) {
        DateTime ret;
        // Uses the implicit string conversion; when parsing fails, ret keeps DateTime.MinValue
        // instead of throwing.
        DateTime.TryParse( (string)this, out ret );
        return ret;
    }

    public object ToType( Type conversionType, System.IFormatProvider provider ) {
        // Unlike the typed conversions above, this skips the null and string handling and relies
        // entirely on Convert.ChangeType.
        return Convert.ChangeType( Value, conversionType );
    }

    public TypeCode GetTypeCode() {
        return TypeCode.Object;
    }

    public T[] ToArray<T>() {
	    // 単一値の場合 (1つの要素のみを持つ 1D-Array になる)
	    if( Value == null ) { return new T[]{}; }
	    // A scalar becomes a one-element array. Convert.ChangeType receives the wrapper itself,
	    // which works because the struct implements IConvertible and is dispatched to its matching
	    // To method. Collections convert each element in enumeration order.
	    if( IsScalar() ) { return new T[] { (T)Convert.ChangeType( this, typeof( T ) ) }; }
	    var buf = new T[Count];
	    int idx = 0;
	    foreach( var pair in this ) {
		    buf[ idx++ ] = (T)Convert.ChangeType( pair.Value, typeof( T ) );
	    }
	    return buf;
    }

    /// <summary>
    /// Collections report their own size, null counts as 0 and any other scalar as 1, which matches
    /// the array lengths ToArray builds.
    /// </summary>
    public int Count {
        get {
            if( IsCollection() ) {
                return (Value as ICollection).Count;
            }
            return IsNull() ? 0 : 1;
        }
    }
    /// <summary>
    /// Dictionary keys are stringified in the dictionary's own order, and lists report "0" through
    /// Count-1.
    /// </summary>
    public ICollection<string> Keys {
        get {
            if( !IsCollection() ) { return new string[0]; }
            var buf = new string[Count];
            if( Value is IDictionary ) {
                int idx = 0;
                foreach( object key in ( Value as IDictionary ).Keys ) {
                    buf[idx++] = key.ToString();
                }
            } else {
                int max = Count;
                for( int i = 0; i < max; i++ ) { buf[i] = i.ToString(); }
            }
            return buf;
        }
    }
    /// <summary>
    /// Each element is wrapped afresh, so replacing entries in the returned array does not touch
    /// the underlying collection.
    /// </summary>
    public ICollection<FuzzyValue> Values {
        get {
            if( !IsCollection() ) { return new FuzzyValue[0]; }
            var buf = new FuzzyValue[Count];
            ICollection cl;
            if( Value is IDictionary ) {
                cl = (Value as IDictionary).Values;
            } else {
                cl = (Value as ICollection);
            }
            int i = 0;
            foreach( object val in cl ) {
                buf[i++] = new FuzzyValue( val );
            }
            return buf;
        }
    }
    public bool ContainsKey( string key )  {
        if( Value is IDictionary ) {
            return ( Value as IDictionary ).Contains( key );
        } else if( Value is IList ) {
            int intKey;
            if( !int.TryParse( key, out intKey ) ) { return false; }
            // A list key counts as present when it parses as an integer and falls below Count.
            return intKey < (Value as IList).Count;
        } else {
            return false;
        }
    }
    /// <summary>
    /// The indexer already returns a null wrapper on a miss, so value is filled even when the
    /// method returns false.
    /// </summary>
    public bool TryGetValue( string key, out FuzzyValue value ) {
        value = this[key];
        return this.ContainsKey( key );
    }
    public bool Contains( KeyValuePair< string, FuzzyValue > item )    {
        if( !this.ContainsKey( item.Key ) ) { return false; }
        FuzzyValue fv = this[item.Key];
        // A stored null only matches a null item value. Otherwise the inner objects are compared
        // with Equals, not the wrappers.
        if( fv.Value == null ) { return (item.Value.Value == null); }
        if( fv.Value.Equals( item.Value.Value ) ) { return true; }
        return false;
    }
    
    /// <summary>
    /// Dictionaries yield their entries with stringified keys and lists yield index strings, each
    /// value wrapped. Scalars and null yield nothing, so a foreach over a scalar runs zero times.
    /// </summary>
    public System.Collections.Generic.IEnumerator< System.Collections.Generic.KeyValuePair< string, FuzzyValue > > GetEnumerator() {
        if( Value is IDictionary ) {
            foreach( DictionaryEntry pair in ( Value as IDictionary ) ) {
                yield return new KeyValuePair< string, FuzzyValue >( pair.Key.ToString(), new FuzzyValue( pair.Value ) );
            }
        }
        if( Value is IList ) {
            IList list = (Value as IList);
            for( int i = 0; i < list.Count; i++ ) {
                yield return new KeyValuePair< string, FuzzyValue >( i.ToString(), new FuzzyValue( list[i] ) );
            }
        }
        yield break;
    }
    
    /// <summary>
    /// Reported read-only because the IDictionary mutators below all throw. Writes go through the
    /// indexer setter or SetKey instead.
    /// </summary>
    public bool IsReadOnly { get { return true; } }

    public void Add( KeyValuePair< string, FuzzyValue > item )   { throw new NotSupportedException(); }
    public void Add( string key, FuzzyValue value )              { throw new NotSupportedException(); }
    public void Clear()                                          { throw new NotSupportedException(); }
    public void CopyTo( KeyValuePair< string, FuzzyValue >[] array, int arrayIndex ) { throw new NotSupportedException(); }
    public bool Remove( KeyValuePair< string, FuzzyValue > item ) { throw new NotSupportedException(); }
    public bool Remove( string key )                             { throw new NotSupportedException(); }

    /// <summary>
    /// Lets a string, or null, stand where a FuzzyValue is expected.
    /// </summary>
    public static implicit operator FuzzyValue( string r ) { return new FuzzyValue( r ); }
    /// <summary>
    /// The implicit casts forward to the IConvertible methods with a null provider, so they inherit
    /// their lenient handling of null and strings.
    /// </summary>
    public static implicit operator int( FuzzyValue r ) { return r.ToInt32( null ); }
    /// <summary>
    /// Goes through the unsigned 64-bit parse rather than ToUInt32, then narrows to uint.
    /// </summary>
    public static implicit operator uint( FuzzyValue r ) { return (uint)r.ToUInt64( null ); }
    public static implicit operator long( FuzzyValue r ) { return r.ToInt64( null ); }
    public static implicit operator ulong( FuzzyValue r ) { return r.ToUInt64( null ); }
    public static implicit operator double( FuzzyValue r ) { return r.ToDouble( null ); }
    public static implicit operator float( FuzzyValue r ) { return r.ToSingle( null ); }
    public static implicit operator bool( FuzzyValue r ) { return r.ToBoolean( null ); }
    public static implicit operator string( FuzzyValue r ) { return r.ToString(); }
    /// <summary>
    /// A collection maps each key to its value's string form. A scalar, null included, yields
    /// exactly one entry under the empty-string key.
    /// </summary>
    public static implicit operator Dictionary< string, string >( FuzzyValue r ) {
        var dict = new Dictionary< string, string >();
        if( r.IsCollection() ) {
            foreach( var pair in r ) {
                dict[pair.Key] = (string)pair.Value;
            }
        } else {
            dict[string.Empty] = (string)r;
        }
        return dict;
    }
}
