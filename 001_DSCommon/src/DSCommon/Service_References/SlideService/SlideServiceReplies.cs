namespace DSCommon.SlideService
{
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    #pragma warning disable 1591

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTierTileImageDataCroppedRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideTierTileImageDataCropped", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequestBody Body;

        public GetSlideTierTileImageDataCroppedRequest() {
        }

        public GetSlideTierTileImageDataCroppedRequest( DSCommon.SlideService.GetSlideTierTileImageDataCroppedRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetJpeg2kSlideTierTileImageDataRequest
    {
        [MessageBodyMemberAttribute(Name="GetJpeg2kSlideTierTileImageData", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequestBody Body;

        public GetJpeg2kSlideTierTileImageDataRequest() {
        }

        public GetJpeg2kSlideTierTileImageDataRequest( DSCommon.SlideService.GetJpeg2kSlideTierTileImageDataRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetCropedSlideTileImageDataResponse
    {
        [MessageBodyMemberAttribute(Name="GetCropedSlideTileImageDataResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetCropedSlideTileImageDataResponseBody Body;

        public GetCropedSlideTileImageDataResponse() {
        }

        public GetCropedSlideTileImageDataResponse( DSCommon.SlideService.GetCropedSlideTileImageDataResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetThumbnailImageBufferResponse
    {
        [MessageBodyMemberAttribute(Name="GetThumbnailImageBufferResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetThumbnailImageBufferResponseBody Body;

        public GetThumbnailImageBufferResponse() {
        }

        public GetThumbnailImageBufferResponse(DSCommon.SlideService.GetThumbnailImageBufferResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateSubImageInfoRequest
    {
        [MessageBodyMemberAttribute(Name="UpdateSubImageInfo", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateSubImageInfoRequestBody Body;

        public UpdateSubImageInfoRequest() {
        }

        public UpdateSubImageInfoRequest(DSCommon.SlideService.UpdateSubImageInfoRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class CaptureImageRequest
    {
        [MessageBodyMemberAttribute(Name="CaptureImage", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.CaptureImageRequestBody Body;

        public CaptureImageRequest() {
        }

        public CaptureImageRequest(DSCommon.SlideService.CaptureImageRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideCaptureImageUrlsResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideCaptureImageUrlsResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideCaptureImageUrlsResponseBody Body;

        public GetSlideCaptureImageUrlsResponse() {
        }

        public GetSlideCaptureImageUrlsResponse(DSCommon.SlideService.GetSlideCaptureImageUrlsResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTileImageDataTestRequest
    {
        [MessageBodyMemberAttribute(Name="GetSlideTileImageDataTest", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTileImageDataTestRequestBody Body;

        public GetSlideTileImageDataTestRequest() {
        }

        public GetSlideTileImageDataTestRequest(DSCommon.SlideService.GetSlideTileImageDataTestRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetThumbnailImageBufferRequest
    {
        [MessageBodyMemberAttribute(Name="GetThumbnailImageBuffer", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetThumbnailImageBufferRequestBody Body;

        public GetThumbnailImageBufferRequest() {
        }

        public GetThumbnailImageBufferRequest(DSCommon.SlideService.GetThumbnailImageBufferRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class UpdateSubImageInfoResponse
    {
        [MessageBodyMemberAttribute(Name="UpdateSubImageInfoResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.UpdateSubImageInfoResponseBody Body;

        public UpdateSubImageInfoResponse() {
        }

        public UpdateSubImageInfoResponse(DSCommon.SlideService.UpdateSubImageInfoResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class CaptureImageResponse
    {
        [MessageBodyMemberAttribute(Name="CaptureImageResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.CaptureImageResponseBody Body;

        public CaptureImageResponse() {
        }

        public CaptureImageResponse(DSCommon.SlideService.CaptureImageResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetAnnotationsRequest
    {
        [MessageBodyMemberAttribute(Name="GetAnnotations", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetAnnotationsRequestBody Body;

        public GetAnnotationsRequest() {
        }

        public GetAnnotationsRequest(DSCommon.SlideService.GetAnnotationsRequestBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class GetSlideTierTileImageDataCroppedResponse
    {
        [MessageBodyMemberAttribute(Name="GetSlideTierTileImageDataCroppedResponse", Namespace="http://www.syvator.com/", Order=0)]
        public DSCommon.SlideService.GetSlideTierTileImageDataCroppedResponseBody Body;

        public GetSlideTierTileImageDataCroppedResponse() {
        }

        public GetSlideTierTileImageDataCroppedResponse(DSCommon.SlideService.GetSlideTierTileImageDataCroppedResponseBody Body) {
            this.Body = Body;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTierTileImageDataCroppedRequestBody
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

        public GetSlideTierTileImageDataCroppedRequestBody() {
        }

        public GetSlideTierTileImageDataCroppedRequestBody(int slideId, int imageId, int tierIndex, int layerIndex, int row, int col, int result) {
            this.slideId = slideId;
            this.imageId = imageId;
            this.tierIndex = tierIndex;
            this.layerIndex = layerIndex;
            this.row = row;
            this.col = col;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetJpeg2kSlideTierTileImageDataRequestBody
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

        public GetJpeg2kSlideTierTileImageDataRequestBody() {
        }

        public GetJpeg2kSlideTierTileImageDataRequestBody(int slideId, int imageId, int tierIndex, int layerIndex, int row, int col, int result) {
            this.slideId = slideId;
            this.imageId = imageId;
            this.tierIndex = tierIndex;
            this.layerIndex = layerIndex;
            this.row = row;
            this.col = col;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTierTileImageDataResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetSlideTierTileImageDataResult;

        [DataMemberAttribute(Order=1)]
        public int result;

        public GetSlideTierTileImageDataResponseBody() {
        }

        public GetSlideTierTileImageDataResponseBody(byte[] GetSlideTierTileImageDataResult, int result) {
            this.GetSlideTierTileImageDataResult = GetSlideTierTileImageDataResult;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTierTileImageDataCroppedResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetSlideTierTileImageDataCroppedResult;

        [DataMemberAttribute(Order=1)]
        public int result;

        public GetSlideTierTileImageDataCroppedResponseBody() {
        }

        public GetSlideTierTileImageDataCroppedResponseBody(byte[] GetSlideTierTileImageDataCroppedResult, int result) {
            this.GetSlideTierTileImageDataCroppedResult = GetSlideTierTileImageDataCroppedResult;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetJpeg2kSlideTierTileImageDataResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetJpeg2kSlideTierTileImageDataResult;

        [DataMemberAttribute(Order=1)]
        public int result;

        public GetJpeg2kSlideTierTileImageDataResponseBody() {
        }

        public GetJpeg2kSlideTierTileImageDataResponseBody(byte[] GetJpeg2kSlideTierTileImageDataResult, int result) {
            this.GetJpeg2kSlideTierTileImageDataResult = GetJpeg2kSlideTierTileImageDataResult;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTileImageDataTestRequestBody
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

        public GetSlideTileImageDataTestRequestBody() {
        }

        public GetSlideTileImageDataTestRequestBody(int slideId, int imageId, int layerIndex, int row, int col) {
            this.slideId = slideId;
            this.imageId = imageId;
            this.layerIndex = layerIndex;
            this.row = row;
            this.col = col;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetThumbnailImageBufferRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imageId;

        [DataMemberAttribute(Order=2)]
        public int width;

        [DataMemberAttribute(Order=3)]
        public int height;

        public GetThumbnailImageBufferRequestBody() {
        }

        public GetThumbnailImageBufferRequestBody(int slideId, int imageId, int width, int height) {
            this.slideId = slideId;
            this.imageId = imageId;
            this.width = width;
            this.height = height;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class UpdateSubImageInfoRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public DSCommon.SlideService.ImageBriefInfo[] subImgInfos;

        public UpdateSubImageInfoRequestBody() {
        }

        public UpdateSubImageInfoRequestBody(int slideId, DSCommon.SlideService.ImageBriefInfo[] subImgInfos) {
            this.slideId = slideId;
            this.subImgInfos = subImgInfos;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class CaptureImageResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] CaptureImageResult;

        public CaptureImageResponseBody() {
        }

        public CaptureImageResponseBody(byte[] CaptureImageResult) {
            this.CaptureImageResult = CaptureImageResult;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetAnnotationsRequestBody
    {
        [DataMemberAttribute(Order=0)]
        public int slideId;

        [DataMemberAttribute(Order=1)]
        public int imgId;

        public GetAnnotationsRequestBody() {
        }

        public GetAnnotationsRequestBody(int slideId, int imgId) {
            this.slideId = slideId;
            this.imgId = imgId;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetSlideTileImageDataTestResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetSlideTileImageDataTestResult;

        public GetSlideTileImageDataTestResponseBody() {
        }

        public GetSlideTileImageDataTestResponseBody(byte[] GetSlideTileImageDataTestResult) {
            this.GetSlideTileImageDataTestResult = GetSlideTileImageDataTestResult;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetCropedSlideTileImageDataRequestBody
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

        public GetCropedSlideTileImageDataRequestBody() {
        }

        public GetCropedSlideTileImageDataRequestBody(int slideId, int imageId, int layerIndex, int row, int col, int result) {
            this.slideId = slideId;
            this.imageId = imageId;
            this.layerIndex = layerIndex;
            this.row = row;
            this.col = col;
            this.result = result;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://www.syvator.com/")]
    public class GetCropedSlideTileImageDataResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] GetCropedSlideTileImageDataResult;

        [DataMemberAttribute(Order=1)]
        public int result;

        public GetCropedSlideTileImageDataResponseBody() {
        }

        public GetCropedSlideTileImageDataResponseBody(byte[] GetCropedSlideTileImageDataResult, int result) {
            this.GetCropedSlideTileImageDataResult = GetCropedSlideTileImageDataResult;
            this.result = result;
        }
    }
    #pragma warning restore 1591
}
