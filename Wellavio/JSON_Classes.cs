/*
 * Plain data holders for an image request and a status response, each with public fields, an empty
 * constructor and one that fills every field.
 */
using System.Runtime.Serialization.Json;

namespace Wellavio
{
	public class ImageApiRequest
	{
		public string url;
		public int image_size;
		public int image_height;
		public int image_width;
		public int image_type;
		public string image;
		/// <summary>
		/// The @ prefix lets the C# keyword serve as the field name, which is spelled ref.
		/// </summary>
		public string @ref;
		public string manual_check;

		public ImageApiRequest( string _url, int _image_size, int _image_height, int _image_width, int _image_type, string _image, string _ref, string _manual_check )
		{
			url = _url;
			image = _image;
			image_height = _image_height;
			image_size = _image_size;
			image_type = _image_type;
			image_width = _image_width;
			// A null or empty reference is stored as the text "null", not as a null value.
			@ref = ( string.IsNullOrEmpty( _ref ) ) ? "null" : _ref;
			manual_check = _manual_check;
		}
		public ImageApiRequest() {}
	}

	public class ImageApiResponse
	{
		public int status;
  		public ImageApiResponse() {}
		public ImageApiResponse( int _status )
		{
			status = _status;
		}
	}
}
