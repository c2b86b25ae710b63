/*
 * Holds the outcome of a failed session report, filled either from a string-keyed dictionary or
 * from a JSON string. Both paths copy the id, message, timestamp and retry flag and turn a nested
 * response object into JsonResponse, which GetJsonResponse writes back as compact text.
 */
using System;
using System.Collections.Generic;

namespace com.adjust.sdk {

	public class AdjustSessionFailure {

		public AdjustSessionFailure () {}

		public AdjustSessionFailure (Dictionary<string, string> sessionFailureDataMap) {
			// A null map leaves all properties at their defaults.
			if (sessionFailureDataMap == null) {
				return;
			}

			this.Adid = AdjustUtils.TryGetValue (sessionFailureDataMap, AdjustUtils.KeyAdid);
			this.Message = AdjustUtils.TryGetValue (sessionFailureDataMap, AdjustUtils.KeyMessage);
			this.Timestamp = AdjustUtils.TryGetValue (sessionFailureDataMap, AdjustUtils.KeyTimestamp);

			string willRetryStr = AdjustUtils.TryGetValue (sessionFailureDataMap, AdjustUtils.KeyWillRetry);
			bool willRetry;
			// WillRetry is only set when the text parses as a boolean; anything else leaves it
			// false.
			if (bool.TryParse (willRetryStr, out willRetry)) {
				this.WillRetry = willRetry;
			}

			// JsonResponse is created only when the nested response parses to an object, so it
			// stays null otherwise.
			var jsonResponse = JSON.Parse(AdjustUtils.TryGetValue (sessionFailureDataMap, AdjustUtils.KeyJsonResponse));
			if (jsonResponse != null && jsonResponse.AsObject != null) {
				this.JsonResponse = new Dictionary<string, object> ();
				AdjustUtils.WriteJsonResponseDictionary (jsonResponse.AsObject, this.JsonResponse);
			}
		}

		public AdjustSessionFailure(string jsonString) {
			var jsonObject = JSON.Parse(jsonString);

			if (jsonObject == null) { 
				return; 
			}

			this.Adid = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyAdid);
			this.Message = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyMessage);
			this.Timestamp = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyTimestamp);
			// Convert.ToBoolean reads only True or False text, ignoring case, and turns a null
			// string into false.
			this.WillRetry = Convert.ToBoolean(AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyWillRetry));
				
			var jsonResponse = jsonObject[AdjustUtils.KeyJsonResponse];
			if (jsonResponse == null) { 
				return; 
			}
			if (jsonResponse.AsObject == null) { 
				return; 
			}
			JsonResponse = new Dictionary<string, object>();
			AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
		}

		/// <summary>
		/// Replaces any existing JsonResponse with one built from the given text; a null parse
		/// result leaves it unchanged.
		/// </summary>
		public void BuildJsonResponseFromString(string jsonResponseString) {
			var jsonResponseObject = JSON.Parse(jsonResponseString);

			if (jsonResponseObject == null) {
				return;
			}

			JsonResponse = new Dictionary<string, object>();
			AdjustUtils.WriteJsonResponseDictionary(jsonResponseObject.AsObject, JsonResponse);

		}

		public string GetJsonResponse() {
			return AdjustUtils.GetJsonResponseCompact(JsonResponse);
		}

		public string Adid { get; set; }
		public string Message { get; set; }
		public string Timestamp { get; set; }
		public bool WillRetry { get; set; }
		public Dictionary<string, object> JsonResponse { get; set; }
	}
}
