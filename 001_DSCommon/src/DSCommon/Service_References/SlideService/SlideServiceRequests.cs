namespace DSCommon.SlideService
{
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    #pragma warning disable 1591

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideRequest
    {
        [MessageBodyMemberAttribute(Name="OpenSlide", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideResponse
    {
        [MessageBodyMemberAttribute(Name="OpenSlideResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.SlideInfo OpenSlideResult;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideWithPasswordRequest
    {
        [MessageBodyMemberAttribute(Name="OpenSlideWithPassword", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideWithPasswordRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideWithPasswordRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;

        [DataMemberAttribute(Order=2)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideWithPasswordResponse
    {
        [MessageBodyMemberAttribute(Name="OpenSlideWithPasswordResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideWithPasswordResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideWithPasswordResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.SlideInfo OpenSlideWithPasswordResult;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideWithTokenRequest
    {
        [MessageBodyMemberAttribute(Name="OpenSlideWithToken", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideWithTokenRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideWithTokenRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string token;

        [DataMemberAttribute(Order=2)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideWithTokenResponse
    {
        [MessageBodyMemberAttribute(Name="OpenSlideWithTokenResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideWithTokenResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideWithTokenResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.SlideInfo OpenSlideWithTokenResult;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideTestRequest
    {
        [MessageBodyMemberAttribute(Name="OpenSlideTest", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideTestRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideTestRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class OpenSlideTestResponse
    {
        [MessageBodyMemberAttribute(Name="OpenSlideTestResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.OpenSlideTestResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class OpenSlideTestResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.SlideInfo OpenSlideTestResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTileImageDataRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideTileImageData", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTileImageDataRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTileImageDataRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(Order=2)]
        public int layerIndex;

        [DataMemberAttribute(Order=3)]
        public int row;

        [DataMemberAttribute(Order=4)]
        public int col;

        [DataMemberAttribute(Order=5)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTileImageDataResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideTileImageDataResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTileImageDataResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTileImageDataResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetSlideTileImageDataResult;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetJpeg2kSlideTileImageDataRequest
    {
        [MessageBodyMemberAttribute(Name="GetJpeg2kSlideTileImageData", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetJpeg2kSlideTileImageDataRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(Order=2)]
        public int layerIndex;

        [DataMemberAttribute(Order=3)]
        public int row;

        [DataMemberAttribute(Order=4)]
        public int col;

        [DataMemberAttribute(Order=5)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetJpeg2kSlideTileImageDataResponse
    {
        [MessageBodyMemberAttribute(Name="GetJpeg2kSlideTileImageDataResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetJpeg2kSlideTileImageDataResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetJpeg2kSlideTileImageDataResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetJpeg2kSlideTileImageDataResult;

        [DataMemberAttribute(Order=1)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTierTileImageDataRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideTierTileImageData", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTierTileImageDataRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTierTileImageDataRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(Order=2)]
        public int tierIndex;

        [DataMemberAttribute(Order=3)]
        public int layerIndex;

        [DataMemberAttribute(Order=4)]
        public int row;

        [DataMemberAttribute(Order=5)]
        public int col;

        [DataMemberAttribute(Order=6)]
        public int result;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTierTileImageDataResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideTierTileImageDataResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTierTileImageDataResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetJpeg2kSlideTierTileImageDataResponse
    {
        [MessageBodyMemberAttribute(Name="GetJpeg2kSlideTierTileImageDataResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTileImageDataTestResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideTileImageDataTestResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTileImageDataTestResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCropedSlideTileImageDataRequest
    {
        [MessageBodyMemberAttribute(Name="GetCropedSlideTileImageData", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetCropedSlideTileImageDataRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetThumbnailImageBufferResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetThumbnailImageBufferResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateSubImageInfoResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class CaptureImageRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(Order=2)]
        public double scale;

        [DataMemberAttribute(Order=3)]
        public int x;

        [DataMemberAttribute(Order=4)]
        public int y;

        [DataMemberAttribute(Order=5)]
        public int width;

        [DataMemberAttribute(Order=6)]
        public int height;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideCaptureImageUrlsRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideCaptureImageUrls", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideCaptureImageUrlsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideCaptureImageUrlsRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string barcode;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideCaptureImageUrlsResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.ArrayOfString GetSlideCaptureImageUrlsResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetAnnotationsResponse
    {
        [MessageBodyMemberAttribute(Name="GetAnnotationsResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetAnnotationsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetAnnotationsResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.ImageAnnotation GetAnnotationsResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateAnnotationsRequest
    {
        [MessageBodyMemberAttribute(Name="UpdateAnnotations", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateAnnotationsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateAnnotationsRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public DSCommon.SlideService.AnnotationInfo[] annotations;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateAnnotationsResponse
    {
        [MessageBodyMemberAttribute(Name="UpdateAnnotationsResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateAnnotationsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateAnnotationsResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class AddVoiceFileRequest
    {
        [MessageBodyMemberAttribute(Name="AddVoiceFile", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.AddVoiceFileRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class AddVoiceFileRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.VoiceFile voiceFile;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class AddVoiceFileResponse
    {
        [MessageBodyMemberAttribute(Name="AddVoiceFileResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.AddVoiceFileResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class AddVoiceFileResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadVoiceFileRequest
    {
        [MessageBodyMemberAttribute(Name="ReadVoiceFile", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadVoiceFileRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadVoiceFileRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string path;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadVoiceFileResponse
    {
        [MessageBodyMemberAttribute(Name="ReadVoiceFileResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadVoiceFileResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadVoiceFileResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] ReadVoiceFileResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateSlideAnnotationsRequest
    {
        [MessageBodyMemberAttribute(Name="UpdateSlideAnnotations", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateSlideAnnotationsRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateSlideAnnotationsRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public DSCommon.SlideService.AnnotationInfo[] annotations;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateSlideAnnotationsResponse
    {
        [MessageBodyMemberAttribute(Name="UpdateSlideAnnotationsResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateSlideAnnotationsResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateSlideAnnotationsResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadAnnotationDocumentRequest
    {
        [MessageBodyMemberAttribute(Name="ReadAnnotationDocument", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadAnnotationDocumentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadAnnotationDocumentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadAnnotationDocumentResponse
    {
        [MessageBodyMemberAttribute(Name="ReadAnnotationDocumentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadAnnotationDocumentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadAnnotationDocumentResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ReadAnnotationDocumentResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadAnnotationDocumentWithTokenRequest
    {
        [MessageBodyMemberAttribute(Name="ReadAnnotationDocumentWithToken", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadAnnotationDocumentWithTokenRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadAnnotationDocumentWithTokenResponse
    {
        [MessageBodyMemberAttribute(Name="ReadAnnotationDocumentWithTokenResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadAnnotationDocumentWithTokenResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadAnnotationDocumentWithTokenResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ReadAnnotationDocumentWithTokenResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateAnnotationDocumentRequest
    {
        [MessageBodyMemberAttribute(Name="UpdateAnnotationDocument", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateAnnotationDocumentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateAnnotationDocumentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string doc;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateAnnotationDocumentResponse
    {
        [MessageBodyMemberAttribute(Name="UpdateAnnotationDocumentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateAnnotationDocumentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateAnnotationDocumentResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadImageAdjustmentDocumentRequest
    {
        [MessageBodyMemberAttribute(Name="ReadImageAdjustmentDocument", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadImageAdjustmentDocumentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadImageAdjustmentDocumentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class ReadImageAdjustmentDocumentResponse
    {
        [MessageBodyMemberAttribute(Name="ReadImageAdjustmentDocumentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.ReadImageAdjustmentDocumentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class ReadImageAdjustmentDocumentResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ReadImageAdjustmentDocumentResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateImageAdjustmentDocumentRequest
    {
        [MessageBodyMemberAttribute(Name="UpdateImageAdjustmentDocument", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateImageAdjustmentDocumentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateImageAdjustmentDocumentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string doc;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateImageAdjustmentDocumentResponse
    {
        [MessageBodyMemberAttribute(Name="UpdateImageAdjustmentDocumentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateImageAdjustmentDocumentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateImageAdjustmentDocumentResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlidePermissionByTokenRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlidePermissionByToken", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlidePermissionByTokenRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlidePermissionByTokenRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string token;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlidePermissionByTokenResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlidePermissionByTokenResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlidePermissionByTokenResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlidePermissionByTokenResponseBody
    {
        [DataMemberAttribute(Order=0)]
        public int GetSlidePermissionByTokenResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideAttachmentNamesRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideAttachmentNames", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideAttachmentNamesRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideAttachmentNamesRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideAttachmentNamesResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideAttachmentNamesResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideAttachmentNamesResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideAttachmentNamesResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DSCommon.SlideService.ArrayOfString GetSlideAttachmentNamesResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideAttachmentRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideAttachment", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideAttachmentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideAttachmentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string attachName;

        [DataMemberAttribute(Order=2)]
        public bool isThumbnail;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideAttachmentResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideAttachmentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideAttachmentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideAttachmentResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetSlideAttachmentResult;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class AddSlideAttachmentRequest
    {
        [MessageBodyMemberAttribute(Name="AddSlideAttachment", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.AddSlideAttachmentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class AddSlideAttachmentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string attachName;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] data;

        [DataMemberAttribute(Order=3)]
        public bool isIncreasing;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class AddSlideAttachmentResponse
    {
        [MessageBodyMemberAttribute(Name="AddSlideAttachmentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.AddSlideAttachmentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class AddSlideAttachmentResponseBody
    {
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class DeleteSlideAttachmentRequest
    {
        [MessageBodyMemberAttribute(Name="DeleteSlideAttachment", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.DeleteSlideAttachmentRequestBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class DeleteSlideAttachmentRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string attachName;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(IsWrapped=false)]
    public class DeleteSlideAttachmentResponse
    {
        [MessageBodyMemberAttribute(Name="DeleteSlideAttachmentResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.DeleteSlideAttachmentResponseBody Body;
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class DeleteSlideAttachmentResponseBody
    {
    }
    #pragma warning restore 1591
}
