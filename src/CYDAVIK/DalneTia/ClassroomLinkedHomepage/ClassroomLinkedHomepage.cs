/*
 * Builds a home page that loads two popup prefabs and wires three buttons. Start requests both
 * prefabs, and each callback attaches a ClassroomLinkedPopup, which hides itself and registers its
 * own buttons, then calls CheckLoaded. The buttons under the bottom and top rows are registered
 * only once both popups exist, so the learning-path and classroom taps never reach a null popup.
 * If either load fails, no row button is registered. The my-lessons button sends a scene load for
 * MyLessons.
 */
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Pages.V1;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.DalneTia.ClassroomLinkedHomepage
{
	public class ClassroomLinkedHomepage : BasePage
	{
		/// <summary>
		/// Paths, relative to this page, under which buttons are registered once both popups have
		/// loaded.
		/// </summary>
		private readonly List<string> m_buttonParents = new List<string> { "Content/UIPanel/BottomRow" , "Content/UIPanel/TopRow"  };

		private const string LEARNING_PATH_BUTTON = "ButtonLearningPath";
		private const string CLASSROOM_BUTTON	  = "ButtonClassroom";
		private const string MY_LESSONS_BUTTON	  = "ButtonMyLessons";

		private ClassroomLinkedPopup m_learningPathPopup;
		private ClassroomLinkedPopup m_classroomPopup;

		protected override void Start()
		{
			HandleScreenOrientation();

			BundleStorage.instance.GetInstantiatedGameObject("Pages/ClassroomLinkedAccountUI/ClassroomLinkedAccount_LearningPathPopup", OnGetInstantiatedGameObjectLearningPath, null, this);
			BundleStorage.instance.GetInstantiatedGameObject("Pages/ClassroomLinkedAccountUI/ClassroomLinkedAccount_ClassroomPopup", OnGetInstantiatedGameObjectClassroom, null, this);
		}

		private void CheckLoaded()
		{
			// Whichever callback arrives second passes this check, so registration happens after
			// both loads finish, in either order.
			if(m_learningPathPopup != null && m_classroomPopup != null)
			{
				foreach(string buttonParent in m_buttonParents)
				{
					AddHandlerToAndRegisterButtons(buttonParent);
				}
			}
		}

		public void OnGetInstantiatedGameObjectLearningPath(bool isSuccess, GameObject obj, AssetBundleRequest info)
		{
            // Sent before the success check, so it goes out even when this load fails.
            Transmitter.instance.Send(new ChangeShellPanelSC(true));
            if (!isSuccess || obj == null)
			{
				Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
				return;
			}

			m_learningPathPopup = obj.AddComponent<ClassroomLinkedPopup>();
			// The learning-path popup registers buttons under two paths, while the classroom popup
			// uses one.
			m_learningPathPopup.Initialize(new List<string> {"Content/UIPanel/Body/ImagePanel/Spacer", "Content/UIPanel"});

			CheckLoaded();
		}
		
		public void OnGetInstantiatedGameObjectClassroom(bool isSuccess, GameObject obj, AssetBundleRequest info)
		{
			if (!isSuccess || obj == null)
			{
				Debug.LogError("Can not load object " + ((info == null) ? "null" : info.bundleName) + "in class " + GetType().Name);
				return;
			}

			m_classroomPopup = obj.AddComponent<ClassroomLinkedPopup>();
			m_classroomPopup.Initialize(new List<string> {"Content/UIPanel"});

			CheckLoaded();
		}

		protected override void SetupPointerEventHandler(GameObject child, PointerEventHandler pointerEventHandler)
		{
			// Children whose names match none of the three constants keep their handler unchanged,
			// and a match replaces any earlier tap action.
			switch(child.name)
			{
				case LEARNING_PATH_BUTTON:
					pointerEventHandler.OnTapAction = OnLearningPathButtonTap;
					break;
				case CLASSROOM_BUTTON:
					pointerEventHandler.OnTapAction = OnClassroomButtonTap;
					break;
				case MY_LESSONS_BUTTON:
					pointerEventHandler.OnTapAction = OnMyLessonsButtonTap;
					break;
				default:
					break;
			}
		}

		private void OnLearningPathButtonTap()
		{
			m_learningPathPopup.Enable();
		}

		private void OnClassroomButtonTap()
		{
			m_classroomPopup.Enable();
		}

		private void OnMyLessonsButtonTap()
		{
			Transmitter.instance.Send(new LoadSceneSC("MyLessons", null, false));
		}

		private void HandleScreenOrientation()
		{
			StartCoroutine(OrientationManager.Instance.SetOrientationToLandscapeOnly ());
		}
	}
}
