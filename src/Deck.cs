using System.Collections.Generic;
using UnityEngine;


public class Deck {
	//The list containing all of the card constant integers.
	public List<int> cards;
	public Vector3 startPos;
	//Initilizes an instance of the Deck class.
	public Deck() {
		startPos.Set(0, 0, 0);
		cards = new List<int> ();
		// Card values run 0 through 51, one of each, so the deck starts with no duplicates.
		for (int i = 0; i < 52; i++) {
			cards.Add(i);
		}
		// Shuffling here means every new Deck starts in random order; the swap loop keeps each
		// value exactly once.
		ShuffleDeck();
	}

	//Shuffles the deck.
	public void ShuffleDeck() {
		//Determines how many cards are in the deck.
		int cardsLeft = cards.Count;
		//Loops through the cards until there are no more cards.
		while(cardsLeft > 1) {
			//Subtracts one card from the deck pool.
			cardsLeft--;
			//Determines a random card.
			int randomCard = Random.Range(0, cardsLeft + 1);
			//Saves the random card.
			int card = cards[randomCard];

			//Switches the random card number with the card that had its number pulled.
			cards[randomCard] = cards[cardsLeft];
			//Reassigns the saved destination number to the shuffled position.
			cards[cardsLeft] = card;
		}
	}
}
