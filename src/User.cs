/*
 * Holds one account's contact, location, key and credit data as public fields. The four
 * constructors differ only in which of user_id, credits and verified they set. Fields a
 * constructor leaves out keep their defaults: user_id -1, credits 0 and verified false.
 * isRegistered decides from user_id alone.
 */
using AssemblyCSharp;

public class User
{
	public string email;
	public string name;
	public string password;
	public string api_key;
	public string country;
	public string city;
	public int credits;
	public bool verified;

	/// <summary>
	/// -1 marks a user built without an id, which is the case for the first constructor, so such a
	/// user reports as not registered.
	/// </summary>
	public int user_id = -1;

	public User(string email, string name, string password, string api_key, string country, string city)
	{
		this.email = email;
		this.name = name;
		this.password = password;
		this.api_key = api_key;
		this.country = country;
		this.city = city;
	}
	public User(int user_id, string email, string name, string password, string api_key, string country, string city)
	{
		this.user_id = user_id;
		this.email = email;
		this.name = name;
		this.password = password;
		this.api_key = api_key;
		this.country = country;
		this.city = city;
	}
	public User(int user_id, string email, string name, string password, int credits, string api_key, string country, string city)
	{
		this.user_id = user_id;
		this.email = email;
		this.name = name;
		this.password = password;
		this.credits = credits;
		this.api_key = api_key;
		this.country = country;
		this.city = city;
	}
	public User(int user_id, string email, string name, string password, int credits, string api_key, string country, string city, bool verified)
	{
		this.user_id = user_id;
		this.email = email;
		this.name = name;
		this.password = password;
		this.credits = credits;
		this.api_key = api_key;
		this.country = country;
		this.city = city;
		this.verified = verified;
	}

	/// <summary>
	/// Only ids above zero count, so both the default -1 and an id of 0 return false.
	/// </summary>
	public bool isRegistered()
	{
		return user_id > 0;
	}
}
