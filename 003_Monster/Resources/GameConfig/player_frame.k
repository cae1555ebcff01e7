ID	image_frame	need_vip
1	frame_1	
2	frame_2	1
