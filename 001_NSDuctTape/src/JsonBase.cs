/*
 * Maps the public instance fields of classes that implement the JsonBase marker interface to and
 * from Hashtables, which PLMiniJSON turns into or reads from JSON text. ToHashtable walks a type's
 * cached field list, renames or skips fields by their JsonFieldAttribute and recurses into nested
 * JsonBase values. BuildFromJsonHash walks the same list the other way, converting each hash entry
 * to the field's type and logging mismatches instead of stopping. Both directions fill three
 * static dictionaries in JsonBaseHelper lazily, and RegistTypeInfoAll can fill them up front. The
 * file also declares a short-lived level-up effect, a store callback interface and several game
 * enums and a struct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Members start at 1, so a default-initialized Lottery holds 0, which matches no named member.
/// </summary>
public enum Lottery{
	Normal=1
	,Silver=2
	,Gold=3
	,Material=4
}

public class JsonFieldTypeMismatchException : System.Exception {
	public JsonFieldTypeMismatchException (string message) : base(message){
	}
}

//フィールド名を別のJsonキーにするためのフィールド属性
public class JsonFieldAttribute : System.Attribute {
	/// <summary>
	/// A non-empty Name replaces the field name as the JSON key, Optional silences the missing-key
	/// warning when reading, and Ignore skips the field in both directions.
	/// </summary>
	public JsonFieldAttribute(string structName, bool needOptional, bool needIgnore){
		Name	 = structName;
		Optional = needOptional;
		Ignore  = needIgnore;
	}
	public string  Name {
		get;
		private set;
	}
	public bool Optional{
		get;
		private set;
	}
	public bool Ignore {
		get;
		private set;
	}
}

/// <summary>
/// The empty name leaves the key unchanged; only Ignore matters here.
/// </summary>
public class JsonIgnoreAttribute : JsonFieldAttribute {
	public JsonIgnoreAttribute() : base(String.Empty, false, true){
	}
}
/// <summary>
/// Renames the key without making it optional, so a missing key still logs a warning.
/// </summary>
public class JsonNameAttribute : JsonFieldAttribute {
	public JsonNameAttribute (string structName) : base(structName, false,false){
	}
}

/// <summary>
/// Nullable forms map to the same member as their base type, so int and int? both give Int; Other
/// catches object and any type not matched earlier.
/// </summary>
public enum JsonFieldTypeEnum{
	JsonBase = 0,
	Int,
	UInt,
	Long,
	ULong,
	Byte,
	SByte,
	Single,
	Double,
	Bool,
	Short,
	UShort,
	DateTime,
	String,
	Hashtable,
	Enum,
	Other
}

//Jsonと相互に変換するクラスの印
public interface JsonBase{
}

public static class JsonBaseImpl{
	
	public static bool JSONBASE_STRICT(){
		return false;
	}


	/// <summary>
	/// Builds one entry per public field. For example, [JsonName("id")] public int userId = 5
	/// yields ret["id"] = 5, and a null field still yields its key with a null value.
	/// </summary>
	public static Hashtable ToHashtable(this JsonBase self){

		// Only values whose declared type is JsonBase, or which sit in an object-typed slot and
		// are JsonBase at run time, are turned into nested Hashtables; everything else, enums and
		// DateTime included, passes through unchanged.
		System.Func<Type, object, object>  getObj = (type, val)=>{
			if( val != null){
				if(type.IsJsonBase()){
					return (val as JsonBase).ToHashtable();
				} else if(type == typeof(object) && val.GetType().IsJsonBase()){
					return (val as JsonBase).ToHashtable();
				}
			}
			return val;
		};

		Hashtable ret = new Hashtable();

		var cacheFields = JsonBaseHelper.GetFieldInfoCache(self.GetType());

		foreach(var fi in cacheFields){
			
			var jsonField = FindJsonFieldAttribute(fi);
			var fieldName = fi.Name;
			
			if(jsonField != null){
				if(jsonField.Ignore) continue;
				if(!string.IsNullOrEmpty(jsonField.Name)){
					fieldName = jsonField.Name;
				}
			}

			Type ft = fi.FieldType;
			// Arrays of primitive elements are stored as the array itself; other arrays become a
			// List<object> with each element passed through getObj.
			if(ft.IsArray){ //list
				Array v = (fi.GetValue(self) as Array);

				if(v != null){
					var fv = ft.GetElementType();
					if(fv.IsPrimitive){
						ret[fieldName] = v;
					}else{
						List<object> lst = new List<object>();
						foreach(var o in v){
							lst.Add(getObj(fv, o));
						}
						ret[fieldName] = lst;
					}
					
				}else{
					ret[fieldName] = null;
				}
			}else if (ft == typeof(Hashtable)){
				var h = fi.GetValue(self) as Hashtable;
				if(h != null){
					var rh = new Hashtable();
					foreach( DictionaryEntry kv in h){
	                    rh[kv.Key] = getObj(kv.Value != null ? kv.Value.GetType() : typeof(object), kv.Value);
					}
					ret[fieldName] = rh;
				}else{
					ret[fieldName] = null;
				}
			}else{
				ret[fieldName] = getObj(ft, fi.GetValue(self));
			}

		}
		return ret;
	}

	/// <summary>
	/// ToJson and ToEscapedJson differ only in the second argument to Serialize.
	/// </summary>
	public static string ToJson(this JsonBase self){
		var json = PLMiniJSON.Json.Serializer.Serialize(self.ToHashtable(), false);
		return json;
	}


	public static string ToEscapedJson(this JsonBase self){
		var json = PLMiniJSON.Json.Serializer.Serialize(self.ToHashtable(), true);
		return json;
	}


	static System.Func<System.Type, object, object>  jp;


	static System.Func<System.Type, object, object>  jq;

	/// <summary>
	/// Fills self from hash and returns self, or returns null when hash is null. Each field ends up
	/// with a converted value, or null when its key is missing or conversion fails.
	/// </summary>
	public static JsonBase BuildFromJsonHash(this JsonBase self, IDictionary hash){

		// A null source gives the type's default instance for value types, for example 0 for int,
		// and null otherwise. Every path that cannot convert ends at the final throw.
		System.Func<System.Type, object, object>  getObj =  (type, val) => {
			
			if(val == null){
				if(type.IsValueType){
					return Activator.CreateInstance(type);
				}
				return null;
			}
			var fte = JsonFieldTypeToEnum(type);
			// Nested objects are created through their parameterless constructor, and only an
			// IDictionary source is accepted; anything else falls through to the
			// InvalidCastException.
			if(fte == JsonFieldTypeEnum.JsonBase){
				var obj = Activator.CreateInstance(type) as JsonBase;

				if(val is IDictionary){
					return obj.BuildFromJsonHash(val as IDictionary);
				}
			}else{

				switch(fte){
				// Each numeric case accepts either a string, parsed with the current culture (invariant
				// for single and double) and logged as slow, or a boxed value of exactly that type; a
				// boxed long unboxed as int throws InvalidCastException.
				case JsonFieldTypeEnum.Int: if(val is string){ Util.app_warning("intが文字列で返されています!重くなるよ"); return int.Parse(val as string);} return (int)val;
				case JsonFieldTypeEnum.UInt: if(val is string){ Util.app_warning("uintが文字列で返されています!重くなるよ"); return uint.Parse(val as string);} return (uint)val;
				case JsonFieldTypeEnum.Long: if(val is string){ Util.app_warning("longが文字列で返されています!重くなるよ"); return long.Parse(val as string);} return (long)val;
				case JsonFieldTypeEnum.ULong: if(val is string){ Util.app_warning("ulongが文字列で返されています!重くなるよ"); return ulong.Parse(val as string);} return (ulong)val;
				case JsonFieldTypeEnum.Byte: if(val is string){ Util.app_warning("byteが文字列で返されています!重くなるよ"); return byte.Parse(val as string);} return (byte)val;
				case JsonFieldTypeEnum.SByte: if(val is string){ Util.app_warning("sbyteが文字列で返されています!重くなるよ"); return sbyte.Parse(val as string);} return (sbyte)val;
				case JsonFieldTypeEnum.Single: if(val is string){ Util.app_warning("singleが文字列で返されています!重くなるよ"); return float.Parse(val as string, System.Globalization.CultureInfo.InvariantCulture);} return (float)val;
				case JsonFieldTypeEnum.Double: if(val is string){ Util.app_warning("doubleが文字列で返されています!重くなるよ"); return double.Parse(val as string, System.Globalization.CultureInfo.InvariantCulture);} return (double)val;
				case JsonFieldTypeEnum.Bool: if(val is string){ Util.app_warning("boolが文字列で返されています!重くなるよ"); return bool.Parse(val as string);} return (bool)val;
				case JsonFieldTypeEnum.Short: if(val is string){ Util.app_warning("shortが文字列で返されています!重くなるよ"); return short.Parse(val as string);} return (short)val;
				case JsonFieldTypeEnum.UShort: if(val is string){ Util.app_warning("ushortが文字列で返されています!重くなるよ"); return ushort.Parse(val as string);} return (ushort)val;
				// The value must be a string in exactly the pattern shown, read with invariant
				// format info. A non-string reaches ParseExact as null and raises
				// ArgumentNullException rather than InvalidCastException.
				case JsonFieldTypeEnum.DateTime:
					var dt =  DateTime.ParseExact( val as string, "yyyy-MM-dd HH':'mm':'ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
					return dt;
				// Any non-null value is accepted, so a number 5 becomes "5".
				case JsonFieldTypeEnum.String: return val.ToString();
				// Takes the integral value as the enum's underlying number; for example, 2 read
				// into a Lottery field gives Silver.
				case JsonFieldTypeEnum.Enum:
					return Enum.ToObject(type, val);
				// An exact Hashtable is returned as is, and other dictionaries are copied into a
				// new one.
				case JsonFieldTypeEnum.Hashtable:
					if(val.GetType() == typeof(Hashtable)) return val;
					if(val is IDictionary){
						return new Hashtable(val as IDictionary);
					}
					break;
				// Returns the value untouched when the field type can hold it, so an object field
				// accepts any value.
				case JsonFieldTypeEnum.Other:// フィールド型がobject の場合はここへ来る
					if(type.IsAssignableFrom(val.GetType()))
						return val;
					break;
				}

			}
			// Throwing InvalidCastException on every unmatched path lets the callers below catch
			// one exception type and log it.
			throw new System.InvalidCastException(string.Empty);
		};
		


		Util.app_assert(self != null, "self == null");
		Util.app_assert(self.GetType() != null, "self.GetType() == null");
		if(hash == null){
			return null;
		}

		var cacheFields = JsonBaseHelper.GetFieldInfoCache(self.GetType());
		foreach(var fi in cacheFields){
			
			var jsonField = FindJsonFieldAttribute(fi);
			var fieldName = fi.Name;
			if(jsonField != null){
				if(!string.IsNullOrEmpty(jsonField.Name)){
					fieldName = jsonField.Name; 
				}
				if(jsonField.Ignore)continue;
			}
			object val = null;
			// Contains separates a missing key, which warns unless Optional, from a key present
			// with a null value, which converts silently.
			if(hash.Contains(fieldName)){
				var ft = fi.FieldType;
				var  srcObj = hash[fieldName];

				// The array is sized from the collection's Count and filled element by element. A
				// failing element is logged and its slot keeps the element default; with three
				// elements and a bad one at index 1, an int[] gets slots 0 and 2 filled and slot 1
				// left at 0.
				if(ft.IsArray){
					if(srcObj != null){
						var d = srcObj as IEnumerable;
						if(d != null && d is ICollection){
							var elemType = ft.GetElementType();
							Array array = Array.CreateInstance(elemType, (d as ICollection).Count);
							int i = 0;
							// The collection must be a List<object> at run time; this cast sits
							// outside the per-element try.
							foreach(var name in (List<object>)d){
								try{
									array.SetValue(getObj(elemType, name), i);
								}catch(InvalidCastException){
									var str = string.Format("${0}#${1}[${2}]の型の整合性がとれていません. ${3}(${4}) を ${5} に変換することはできません.(0)",
									                        self.GetType(), fi.Name,i, name, name.GetType(), ft);
                                 Util.app_warning(str);
								}
								i++;
							}
							val = array;
						}else{
							var str = "${self.GetType()}#${fi.Name}の型の整合性がとれていません. ${name} を ${ft} に変換することはできません.(1)";
							Util.app_warning(str);
							val = null;
						}
					}else{
						//serverの値が空
						val = null;
					}
				}else{
					try{
						// A JSON array given to a non-array field is rejected on purpose, while
						// dictionaries pass through for JsonBase, Hashtable or object fields; the
						// failure is logged as an error and the field gets null.
						if(srcObj is System.Collections.ICollection && srcObj is System.Collections.IEnumerable && !(srcObj is System.Collections.IDictionary) ){
							throw new System.InvalidCastException();
						}
						val = getObj(ft, srcObj);
					}catch(InvalidCastException){
						var str = string.Format("{0}#{1}の型の整合性がとれていません. {2}({3}) を {4} に変換することはできません.(2)",
						                        self.GetType(), fi.Name, srcObj, srcObj.GetType(), ft);
						var str2 = "${self.GetType()}#${fi.Name}の型の整合性がとれていません. ${srcObj}(${srcObj.GetType()}) を ${ft} に変換することはできません.(2)"; //できなかったらnull
						str2 = str;
                        Util.app_error(str2);
                    }
				}
			}else{
				if(jsonField != null && jsonField.Optional){
					
				}else{
					Type ft = fi.FieldType;
					Util.app_warning( string.Format("keyがみつからない. {0}#{1}({2}) as ${3}", self.GetType(), fi.Name, fieldName, ft));
				}
				val = null;
			}
			// Reflection stores the default value when null is set on a value-type field, so a
			// missing int key leaves 0.
			fi.SetValue(self, val);
		}
		return self;
	}

	public static bool IsJsonBase(this System.Type type){
		return JsonFieldTypeToEnum(type) == JsonFieldTypeEnum.JsonBase;
	}


	/// <summary>
	/// Results are cached per Type, including Other. The checks run in order: numeric, bool and
	/// DateTime types with their nullable forms, then string, enum, the JsonBase interface, exact
	/// Hashtable and finally Other, so List&lt;int&gt; or a Hashtable subclass both give Other.
	/// </summary>
	public static JsonFieldTypeEnum JsonFieldTypeToEnum(System.Type type){
		
		JsonFieldTypeEnum fieldEnum;
		if(JsonBaseHelper.JsonFieldTypeEnumCache.TryGetValue(type, out fieldEnum)){
			return fieldEnum;
		}

		if(type == typeof(int) || type == typeof(int?)){
			fieldEnum = JsonFieldTypeEnum.Int;
		}else if(type == typeof(uint) || type == typeof(uint?) ){
			fieldEnum = JsonFieldTypeEnum.UInt;
		}else if(type == typeof(long) || type == typeof(long?)){
			fieldEnum = JsonFieldTypeEnum.Long;
		}else if(type == typeof(ulong) || type == typeof(ulong?)){
			fieldEnum = JsonFieldTypeEnum.ULong;
		}else if(type == typeof(byte) || type == typeof(byte?)){
			fieldEnum = JsonFieldTypeEnum.Byte;
		}else if(type == typeof(sbyte) || type == typeof(sbyte?)){
			fieldEnum = JsonFieldTypeEnum.SByte;
		}else if(type == typeof(Single) || type == typeof(Single?)){
			fieldEnum = JsonFieldTypeEnum.Single;
		}else if(type == typeof(Double) || type == typeof(Double?)){
			fieldEnum = JsonFieldTypeEnum.Double;
		}else if(type == typeof(bool) || type == typeof(bool?)){
			fieldEnum = JsonFieldTypeEnum.Bool;
		}else if(type == typeof(short) || type == typeof(short?)){
			fieldEnum = JsonFieldTypeEnum.Short;
		}else if(type == typeof(ushort) || type == typeof(ushort?)){
			fieldEnum = JsonFieldTypeEnum.UShort;
		}else if(type == typeof(DateTime) || type == typeof(DateTime?)){
			fieldEnum = JsonFieldTypeEnum.DateTime;
		}else if(type == typeof(string)){
			fieldEnum = JsonFieldTypeEnum.String;
		}else if(type.IsEnum){ //enumはなんだこいつ objが返ってくる
			fieldEnum = JsonFieldTypeEnum.Enum;
		}else if(type.GetInterface(JsonUtil.JsonBaseTypeName) != null ){ //JsonBaseを継承してるか
			fieldEnum = JsonFieldTypeEnum.JsonBase;
		}else if(type == typeof(Hashtable)){ //Hashtableそのもの
			fieldEnum = JsonFieldTypeEnum.Hashtable;
		}else{ //Objectとか
			fieldEnum = JsonFieldTypeEnum.Other;
		}
		

		JsonBaseHelper.JsonFieldTypeEnumCache[type] = fieldEnum;
		return fieldEnum;
	}
	
	/// <summary>
	/// If several JsonFieldAttribute instances are found, the last one wins. A null result is
	/// cached as well, so fields without the attribute are not scanned again.
	/// </summary>
	public static JsonFieldAttribute FindJsonFieldAttribute(FieldInfo fi ){
		
		JsonFieldAttribute attrJsonField;
		if(JsonBaseHelper.JsonFieldAttributeCache.TryGetValue(fi, out attrJsonField)){
			return attrJsonField;
		}

		object[] attrs = fi.GetCustomAttributes(true);
		for(int i = 0; i < attrs.Length; ++i){
			if(attrs[i] is JsonFieldAttribute){
				attrJsonField = attrs[i] as JsonFieldAttribute;
			}
		}
		JsonBaseHelper.JsonFieldAttributeCache[fi] = attrJsonField;
		return attrJsonField;
	}
}

public class JsonUtil{
	
	/// <summary>
	/// Holds the interface name used by the GetInterface checks in this file.
	/// </summary>
	public static readonly string JsonBaseTypeName =  typeof(JsonBase).ToString();
	public static T Build<T>(IDictionary hash) where T : class, JsonBase{
		return Build(typeof(T), hash) as T;
	}
	/// <summary>
	/// The type needs a parameterless constructor, and a null hash returns null without creating
	/// anything.
	/// </summary>
	public static object Build(Type t, IDictionary hash) {
		JsonBase ret = null;
		if(hash != null){
			ret = Activator.CreateInstance(t) as JsonBase;
			ret.BuildFromJsonHash(hash);
		}
		return ret;
	}
	
	public static T BuildFromString<T>(string json) where T : class, JsonBase{
		return BuildFromString(typeof(T), json) as T;
	}
	/// <summary>
	/// The JSON root must be an object; an array or scalar root returns null.
	/// </summary>
	public static object BuildFromString(Type t, string json) {
		var hashTable = PLMiniJSON.Json.Deserialize(json) as IDictionary;
		if(hashTable == null){
			return null;
		}
		return Build(t, hashTable);
	}

	public static string HashToString(IDictionary hash){
		var json =  PLMiniJSON.Json.Serializer.Serialize(hash, false);
		return json;
	}

	public static string HashToEscapedString(IDictionary hash){
		var json =  PLMiniJSON.Json.Serializer.Serialize(hash, true);
		return json;
	}

}

/// <summary>
/// These static dictionaries are shared by every conversion and are filled on first use of each
/// Type or FieldInfo.
/// </summary>
public class JsonBaseHelper{
	//キャッシュ
	private static Dictionary<FieldInfo, JsonFieldAttribute> jsonFieldAttributeCache = new Dictionary<FieldInfo, JsonFieldAttribute>();
	private static Dictionary<Type, FieldInfo[]> fieldInfoCache = new Dictionary<Type, FieldInfo[]>();
	private static Dictionary<Type, JsonFieldTypeEnum> jsonFieldTypeEnumCache = new Dictionary<Type, JsonFieldTypeEnum>();

	public static Dictionary<FieldInfo, JsonFieldAttribute> JsonFieldAttributeCache {
		get {
			return jsonFieldAttributeCache;
		}
	}
	
	public static Dictionary<Type, FieldInfo[]> FieldInfoCache {
		get {
			return fieldInfoCache;
		}
	}
	
	public static Dictionary<Type, JsonFieldTypeEnum> JsonFieldTypeEnumCache {
		get {
			return jsonFieldTypeEnumCache;
		}
	}
	
	
	/// <summary>
	/// Covers only public instance fields, inherited public ones included; properties and
	/// non-public fields are never read or written.
	/// </summary>
	public static FieldInfo[] GetFieldInfoCache(Type type){
 		FieldInfo[] fs;
		if(!FieldInfoCache.TryGetValue(type, out fs)){
             fs = type.GetFields( //publicのみ
                                BindingFlags.Public
                                | BindingFlags.Instance
                                );
            FieldInfoCache[type] = fs;
        }
		return fs;
	}

	//すべてのJsonBaseTypeを型情報をキャッシュしといてくれる
	public static void RegistTypeInfoAll(){
		var types = Assembly.GetExecutingAssembly().GetTypes();
		foreach(var x in types){
			if(x.GetInterface(JsonUtil.JsonBaseTypeName) != null ){
				RegistTypeInfo(x);
			}
		}
	}
	

	//型情報をキャッシュしといてくれる
	public static void RegistTypeInfo(Type type){
		var fields = GetFieldInfoCache(type);

		foreach(var f in fields){
			JsonBaseImpl.JsonFieldTypeToEnum(f.FieldType);
			JsonBaseImpl.FindJsonFieldAttribute(f);
		}
	}

	/// <summary>
	/// Static wrappers for callers that prefer not to use the extension-method form.
	/// </summary>
	public static string ToJson(JsonBase js){

		return JsonBaseImpl.ToJson(js);
	}

	public static Hashtable ToHashtable(JsonBase js){
		return JsonBaseImpl.ToHashtable(js);
	}

}

/// <summary>
/// Pushes its body upward once on start and destroys its GameObject once more than half a second
/// has passed; the rigidbody2D access needs a Rigidbody2D on the same object.
/// </summary>
public class levelup : MonoBehaviour
{
	
	/// <summary>
	/// Seconds accumulated since Start, reset to 0 there.
	/// </summary>
	private float anime_ct;
	
	void Start ()
	{
		anime_ct = 0;
		rigidbody2D.AddForce(Vector2.up * 80);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		anime_ct +=  Time.deltaTime;
		
		if (anime_ct > 0.5f) Destroy (gameObject);
	}
}
public delegate void OnEndCallback();
/// <summary>
/// Collects the callbacks a store integration calls back into. OnShopReceipt returns an
/// IEnumerator, so the receipt step can run across several frames as a coroutine.
/// </summary>
public interface PLPurchaseHandler {

	string[] ProductIds {get;}

	string GooglePlayPublicKey {get;}

	void OnShopReceiveProducts(PLPurchaseProduct[] products);

	System.Collections.IEnumerator OnShopReceipt(string receipt, string productId, System.Object purchaseHandle);

	void OnShopConsumeSuccesed(string json);

	void OnShopConsumeFailed(string error);

	void OnShopFail(string productId);

}
public enum Q_BODY_TYPE {
	endurance = 0,
	regeneration = 1,
	balance = 2,
	none = 3,
}
public enum Q_COLOR_CODE {
	red = 0,
	green = 1,
	blue = 2,
	yellow = 3,
	black = 4,
	none = 5,
}
public enum Q_CONDITION_ICON_ACT {
	appear = 0,
	replace = 1,
	disappear = 2,
	move_only = 3,
}
public enum Q_CONDITION_TYPE {
	cheer_attack = 0,
	cheer_graspability = 1,
	cheer_defence = 2,
	cheer_resilience = 3,
	freeze_color = 4,
	freeze_body = 5,
	jeer_attack = 6,
	jeer_color_attack = 7,
	jeer_defence = 8,
	/// <summary>
	/// END equals the count of the members before it, 0 to 8, and none follows at 10.
	/// </summary>
	END = 9,
	none = 10,
}
/// <summary>
/// A plain value type: assigning it copies all four fields, so setting bFXStartDone on a copy
/// leaves the stored instance unchanged.
/// </summary>
public struct Q_CONDITION_ZENMAROID_FX
{
	public bool bParamUp;
	public float fStartSec;
	public float fEndSec;
	public bool bFXStartDone;
}
