/*
 * Holds one leaderboard entry's name, country, city, score and date; ToString prints the city
 * before the country, then the score.
 */
using UnityEngine;
using System;

public class RankedUser {

	public string name, country, city;
	public int score;
	public DateTime date;

	public RankedUser(string name, string country, string city, int score, DateTime date){
		this.name = name;
		this.country = country;
		this.city = city;
		this.score = score;
		this.date = date;
	}

	public override string ToString ()
	{
		return string.Format ("Ranked User: {0} ({1}, {2}) - {3}", name, city, country, score);
	}
}
