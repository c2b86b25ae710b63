/*
 * Holds the outcome of a successful session report, filled either from a string-keyed dictionary
 * or from a JSON string, copying id, message and timestamp and turning a nested response object
 * into JsonResponse; GetJsonResponse writes it back as compact text.
 */
using System.Collections.Generic;

namespace com.adjust.sdk {
	public class AdjustSessionSuccess {

		public AdjustSessionSuccess () {}

		public AdjustSessionSuccess (Dictionary<string, string> sessionSuccessDataMap) {
			// A null map leaves all properties null.
			if (sessionSuccessDataMap == null) {
				return;
			}

			this.Adid = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyAdid);
			this.Message = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyMessage);
			this.Timestamp = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyTimestamp);

			var jsonResponse = JSON.Parse(AdjustUtils.TryGetValue(sessionSuccessDataMap, 
				AdjustUtils.KeyJsonResponse));
			// JsonResponse stays null unless the nested response parses to an object.
			if (jsonResponse != null && jsonResponse.AsObject != null) {
				this.JsonResponse = new Dictionary<string, object> ();
				AdjustUtils.WriteJsonResponseDictionary (jsonResponse.AsObject, this.JsonResponse);
			}
		}

		public AdjustSessionSuccess (string jsonString) {
			var jsonObject = JSON.Parse(jsonString);

			if (jsonObject == null) { 
				return; 
			}

			this.Adid = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyAdid);
			this.Message = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyMessage);
			this.Timestamp = AdjustUtils.GetJsonString (jsonObject, AdjustUtils.KeyTimestamp);

			// Missing or non-object response data ends construction early, leaving JsonResponse
			// null; the plain fields are already set.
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
		/// Replaces any existing JsonResponse; a null parse result leaves the current one in place.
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
		public Dictionary<string, object> JsonResponse { get; set; }
	}
}
