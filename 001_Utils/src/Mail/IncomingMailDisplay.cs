/*
 * Fills the open mail view from the selected mail whenever the selection changes, and marks that
 * mail as seen. A null selection is ignored, so the view keeps showing the last mail.
 */
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using Mail.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mail
{
	public class IncomingMailDisplay : MonoBehaviour
	{
		[Header("Variables")]
		[SerializeField] private IncomingMailReader selectedMail;
		[Header("References")]
		[SerializeField] private Image logo;
		[SerializeField] private TextMeshProUGUI subject;
		[SerializeField] private TextMeshProUGUI sender;
		[SerializeField] private TextMeshProUGUI date;
		[SerializeField] private TextMeshProUGUI receiver;
		[SerializeField] private TextMeshProUGUI text;
		[SerializeField] private Button replyButton;
		[SerializeField] private Button closeIfReplyInactiveButton;
		[SerializeField] private Button printAttachmentButton;
		[SerializeField] private Scrollbar scrollbar;
		[SerializeField] private Transform content;

		private void Awake()
		{
			selectedMail.AutoBindListener(ChangeMail);
		}

		private void ChangeMail(IncomingMail mail)
		{
			if (mail != null)
			{
				DisplayMail(mail);
			}
		}

		private void DisplayMail(IncomingMail mail)
		{
			mail.MarkAsSeen();
			logo.sprite = mail.MailIcon;
			subject.text = mail.CurrentSubject;
			sender.text = mail.FullSender;
			date.text = mail.Date;
			receiver.text = mail.Receiver;
			// Three newlines separate the body from the signature.
			text.text = mail.Text + "\n\n\n" + mail.Signature;
			// The reply and close buttons are mutually exclusive; which one shows depends on
			// whether the mail can be answered.
			replyButton.gameObject.SetActive(mail.Answerable);
			closeIfReplyInactiveButton.gameObject.SetActive(!mail.Answerable);
			printAttachmentButton.interactable = mail.AttachmentPrintable;
			// The scrollbar and content are reset so each mail opens at the start of its text
			// rather than where the previous mail was scrolled.
			scrollbar.value = 1f;
			content.localPosition = Vector3.zero;
		}
	}
}
