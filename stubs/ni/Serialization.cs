// Stand-in for the maker's framework (ni.serialization), written from its callers in src/ and
// handed on to System.Text.Json.Nodes: a JSON object to write to and read from.
using System.Text.Json.Nodes;
using ni.utils.str;

namespace ni.serialization{
public interface ISerializable{
	void serialize(JsonSerializer p_serializer);
	void unSerialize(JsonSerializer p_serializer);
}

public class JsonSerializer{
	private readonly JsonObject myObject;

	public JsonSerializer():this(new JsonObject()){
	}

	public JsonSerializer(string json):this(JsonNode.Parse(json).AsObject()){
	}

	private JsonSerializer(JsonObject jsonObject){
		myObject=jsonObject;
	}

	public void add(string key,Str value){
		myObject[key]=value==null?null:value.ToString();
	}

	public void add(string key,double value){
		myObject[key]=value;
	}

	public JsonSerializer addObject(string key){
		JsonObject child=new JsonObject();
		myObject[key]=child;
		return new JsonSerializer(child);
	}

	public Array addArray(string key){
		JsonArray items=new JsonArray();
		myObject[key]=items;
		return new Array(items);
	}

	/// <summary>
	/// Null when the key is missing.
	/// </summary>
	public Str getStr(string key){
		JsonNode node=myObject[key];
		return node==null?null:Str.create(node.GetValue<string>());
	}

	public float getFloat(string key,float def=0){
		JsonNode node=myObject[key];
		return node==null?def:(float)node.GetValue<double>();
	}

	/// <summary>
	/// Null when the key is missing.
	/// </summary>
	public JsonSerializer getObject(string key){
		JsonNode node=myObject[key];
		return node==null?null:new JsonSerializer(node.AsObject());
	}

	/// <summary>
	/// Null when the key is missing.
	/// </summary>
	public Array getArray(string key){
		JsonNode node=myObject[key];
		return node==null?null:new Array(node.AsArray());
	}

	public override string ToString(){
		return myObject.ToJsonString();
	}

	public class Array{
		private readonly JsonArray myItems;

		public Array(JsonArray items){
			myItems=items;
		}

		public int size(){
			return myItems.Count;
		}

		public JsonSerializer getItem(int i){
			return new JsonSerializer(myItems[i].AsObject());
		}

		public JsonSerializer addItem(){
			JsonObject item=new JsonObject();
			myItems.Add(item);
			return new JsonSerializer(item);
		}
	}
}
}
