/*
 * Builds a menu page at startup: it sets a header text to the page name and creates one button
 * from the Link prefab for each entry in links, and each button sends a scene load command with
 * its link's name when clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.WebServices.V1;


namespace CYDAVIK.Scaffolding
{
[Serializable]
	public class Link
	{
		public string name = string.Empty;
		public bool isWebview = false;
	}


	public class NavigationPage : MonoBehaviour
	{
		public const string BUTTON_PREFAB_NAME = "Link";

		public string pageName = "Page Name";

		public List<Link> links = new List<Link>();

		void Start()
		{
			CreateLinkButtons();
		}

		public void CreateLinkButtons()
		{
			// Takes the first Text found under the parent object as the header.
			Text headerText = transform.parent.GetComponentInChildren<Text>();
			headerText.text = pageName;

			foreach (Link link in links)
			{
				// Instantiate the button prefab
				GameObject linkButton = (GameObject)Instantiate(Resources.Load(BUTTON_PREFAB_NAME));
				// False keeps the prefab's local layout instead of its world position.
				linkButton.transform.SetParent(transform, false);
				Button button = linkButton.GetComponent<Button>();

				button.GetComponentInChildren<Text>().text = link.name;
				button.onClick.AddListener(() => OnLinkButtonPressed(link));
			}
		}

		public void OnLinkButtonPressed(Link link)
		{
			print("Open scene " + link.name);
			// Both branches send the same command, so isWebview does not change what is loaded.
			if (link.isWebview)
			{
				LoadSceneSC command = new LoadSceneSC(link.name);
				Transmitter.instance.Send(command);
			}
			else
			{
				LoadSceneSC command = new LoadSceneSC(link.name);
				Transmitter.instance.Send(command);
			}
		}

	}
}
