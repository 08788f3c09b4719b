/*
 * Popup that offers a random unbought truck. Start picks one, shows its upper-cased title and
 * image, and remembers its index in the full truck list. claim calls makePreUseNextLevel on that
 * truck, notifies listeners and hides. With no unbought truck left, the popup destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;

public class RandomTruckGiftController : MonoBehaviour{
	public Popup popup;
	public Text description;
	public Image image;
	private int randomID;
	public UnityEvent onGiftClaimed = new UnityEvent();

	void Start () {
		ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
		if (truck.Length == 0) {
			Destroy (gameObject);
			return;
		}
		var truckx = truck [UnityEngine.Random.Range (0, truck.Length)];
		// IndexOf on the full list maps the pick back to an index valid for ShopTruckList.trucks.
		randomID = ShopTruckList.trucks.ToList ().IndexOf (truckx);
		description.text = truckx.title.ToUpper ();
		image.sprite = truckx.getImage ();
	}

	public void claim() {
		ShopTruckList.trucks [randomID].makePreUseNextLevel ();
		onGiftClaimed.Invoke ();
		popup.hide ();
	}
}
